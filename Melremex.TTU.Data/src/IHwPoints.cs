/*
 * Declares how a device's hardware points are created, loaded, looked up, listed and reset, and
 * how reference points are fetched by device and hardware point type. It also exposes the point
 * list, the parent device and a map of used hardware points.
 */
using System.Collections.Generic;
using OPSupport;
using TOPBase;

namespace Melremex.TTU.Data
{
    public interface IHwPoints
    {
        IHardwarePointBase CreateHardwarePoint(string a_referenceUri);
        IHardwarePointBase LoadHwPoint(string a_referenceUri, TPointType a_pointType);
        /// <summary>
        /// A caller that omits a_pointType passes TPointType.Unknown.
        /// </summary>
        IHardwarePointBase GetHwPoint(string a_hwPointUri, TPointType a_pointType = TPointType.Unknown);
        ICollection<IPointReference> GetReferencePoints(DeviceType a_DeviceType, THwPointTypes a_pointType);
        bool ResetHwPoints(List<string> a_usedHwPtList);
        ICollection<IHardwarePointBase> HwPointList { get; }
        IPointDevice Parentdevice { get; }
        Dictionary<string, string> UsedHwPtList { get; }
        IList<IHardwarePointBase> GetAllXM70HwPoints(string s_baseHwPointUri);
    }
}
