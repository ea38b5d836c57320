/*
 * Exposes trend logging for its ParentDevice: the trend point list, a default data log path, and
 * retrieval of all logs or one; only RetrieveAllDataLogs takes DoWorkEventArgs.
 */
namespace OPSupport
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using TOPBase;
    using TOPKernel;
    using TObjectModel;

    public interface IDeviceTrends
    {
        IDevice ParentDevice { get; }
        string DataLogDefaultPath { get; }
        IList<TrendLogPoint> GetTrendingPointsList();
        bool RetrieveAllDataLogs(string a_filename, BackgroundWorker a_bgWorker, DoWorkEventArgs a_doArgs);
        bool RetrieveSelectedDataLog(TrendLogPoint a_trendPoint, string a_fileName, BackgroundWorker a_bgWorker);
    }
}
