using System.Collections;
using System.Collections.Generic;
using OPSupport;
using OPSupport.App;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Interface to get the list of points for a particular device.
    /// </summary>
    public interface IPoints
    {
        #region Functions

        /// <summary>
        /// Gets the point based on the specified URI.
        /// </summary>
        /// <param name="a_uri">The points URI to retrieve.</param>
        /// <returns>IPoint reference to the found point; otherwise, null reference.</returns>
        IPointBase GetPoint(string a_uri);

        /// <summary>
        /// Gets the point based on the specified URI.
        /// </summary>
        /// <param name="a_uri">The points URI to retrieve.</param>
        /// <param name="a_refresh">A boolean flag; true to refresh, else false.</param>
        /// <returns>IPoint reference to the found point; otherwise, null reference.</returns>
        IPointBase GetPoint(string a_uri, bool a_refresh);

        /// <summary>
        /// Gets the list of points.
        /// </summary>
        IEnumerable<IPointBase> PointList { get; }
        /// <summary>
        /// The device that owns this collection.
        /// </summary>
        IPointDevice Parentdevice { get; }
        /// <summary>
        /// Factory points that may be reconfigured.
        /// </summary>
        List<string> ReConfigurableFactoryPoints { get; }
        IAppPointConfig AppConfig { get; }
        ArrayList UsedReference { get; }
        /// <summary>
        /// Maps the URIs of data log points to their counterparts.
        /// </summary>
        Dictionary<string, string> DatalogPointURIs { get; set; }
        Dictionary<string, string> UsedHwPtList { get; }
        void Clear();
        /// <summary>
        /// Resets the collection for a fresh configuration of the given device type.
        /// </summary>
        TStatus InitilizeDataForNewConfiguration(DeviceType a_deviceType);
        TStatus RefreshPointsValues();
        TStatus SaveDataLogsToDevice();
        /// <summary>
        /// Cancels an update that is in progress.
        /// </summary>
        void CancelUpdate();
        IEnumerable<IPointBase> GetPointList(TPointType a_pointType);
        ArrayList GetUsedReferenceList(TPointType a_pointType);
        
        /// <summary>
        /// Adds the specified point to the collection.
        /// </summary>
        /// <param name="a_point">The point to add.</param>
        TStatus AddPoint(IPointBase a_point);
        
        /// <summary>
        /// Removes the specified point to the collection.
        /// </summary>
        /// <param name="a_point">The point to be removed.</param>
        TStatus RemovePoint(IPointBase a_point);

        #endregion
    }
}
