using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Interface to get the list of points for a particular device.
    /// </summary>
    public interface IPointsLight
    {
        /// <summary>
        /// The device that owns these lightweight points.
        /// </summary>
        IPointDevice ParentDevice { get; }

        TStatus AddPoint(IPointBaseLight a_point);

        void ClearSoftwarePointLightData();

        Dictionary<string, string> GetAllPointsName(TPointType a_pointType);

        /// <summary>
        /// Returns the real and display names keyed by type, and also gives back the names held in
        /// the point objects.
        /// </summary>
        Dictionary<string, string> GetAllPointsRealAndDisplayNames(TPointType a_pointType,
                                         out Dictionary<string, string> a_namesInPoints);

        IEnumerator GetEnumerator();
        
        /// <summary>
        /// Gets a reference to the point specified by the URI. 
        /// </summary>
        /// <param name="a_pointUri">The point's URI.</param>
        /// <returns>A reference to the point.</returns>
        IPointBaseLight GetPoint(string a_pointUri);

        ICollection<IPointBaseLight> GetPointList(TPointType a_pointType);
        
        /// <summary>
        /// Checks whether an index is free for the given point.
        /// </summary>
        bool IsValidPointIndex(int a_pointIndex, IPointBase a_point);
        
        /// <summary>
        /// Refreshes all of the points from the device.
        /// </summary>
        TStatus Refresh(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs);

        List<IPointBaseLight> PointList { get; }
        /// <summary>
        /// Refreshes a specified point from the device.
        /// </summary>
        /// <param name="a_pointURI">The point's URI.</param>
        /// <param name="a_worker">The asynchronous worker to assign feedback status on.</param>
        /// <param name="a_evtArgs">The event parameters for the asynchronous work.</param>
        /// <returns></returns>
        TStatus Refresh(string a_pointURI,
                        BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs);
        /// <summary>
        /// Refreshes a collection of points that are specified by the URI's in the argument.
        /// </summary>
        /// <param name="a_pointList">A collection of point URI's identifying which points should be refreshed.</param>
        /// <param name="a_worker">The asynchronous worker to assign feedback status on.</param>
        /// <param name="a_evtArgs">The event parameters for the asynchronous work.</param>
        /// <returns></returns>
        TStatus Refresh(ICollection<string> a_pointList,
                        BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs);

        /// <summary>
        /// RegisterBreakPointsSealEvent and UnregisterBreakPointsSealEvent should be called in
        /// pairs, or the handler stays subscribed.
        /// </summary>
        void RegisterBreakPointsSealEvent();

        void UnregisterBreakPointsSealEvent();

        ArrayList GetUsedIndexList(TPointType a_pointType);

        /// <summary>
        /// Loads the lightweight points for the given URIs, for use in custom reports.
        /// </summary>
        List<IPointBaseLight> LoadCustomReportPoints(List<string> a_pointUriList);
        int GetCountByPointType(TPointType a_pointType);
        /// <summary>
        /// a_isCheckInDevice checks the device itself instead of the loaded list.
        /// </summary>
        bool HasPoints(TPointType a_pointType, bool a_isCheckInDevice);
    }
}
