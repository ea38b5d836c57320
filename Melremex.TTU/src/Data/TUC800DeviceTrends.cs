/*
 * Lists the trend logs of a parent device and gives the folder where its data logs are saved.
 * GetTrendingPointsList reads the controller's "/evox/dataLogs/" object at the parent's connection
 * address and turns each child entry into a TrendLogPoint. DataLogDefaultPath derives the folder
 * from the shared data log root plus the parent's device type, and creates that folder when it is
 * missing. Retrieving a single selected log is not supported here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OPSupport;
using OPSupport.App;
using Functions.Utilities;
using System.ComponentModel;
using System.IO;
using Melremex.TTU.TTUFramework;
using TObjectModel.TObjectMgr;
using TMetadata;
using System.Collections;
using TDevice = Melremex.TTU.TTUFramework.TDevice;

namespace Melremex.TTU.Data
{
    internal class TUC800DeviceTrends : IDeviceTrends
    {
        #region Attributes

        /// <summary>
        /// Set once in the constructor and never null; it supplies the connection address for reads
        /// and the device type for the save path.
        /// </summary>
        readonly TDevice m_ParentDevice;

        #endregion
        
        #region Properties

        /// <summary>
        /// The parent device.
        /// </summary>
        public OPSupport.IDevice ParentDevice
        {
            get
            {
                return m_ParentDevice;
            }
        }

        /// <summary>
        /// Returns the PATH + FOLDER where the DataLogs will be saved.
        /// </summary>
        public string DataLogDefaultPath
        {
            get
            {
                // For a device type of UC800 this gives the root folder followed by "\UC800\",
                // with a trailing separator so file names can be appended directly.
                string dataLogDefaultPath = TSessionDataLoggerUtility.DATALOG_FOLDER + "\\";
                        dataLogDefaultPath += m_ParentDevice.DeviceType + "\\";

                // Every read of this property checks the folder and creates it if needed, so
                // callers get a path that exists.
                if (!Utilities_Files.folderExists(dataLogDefaultPath))
                {
                    Utilities_Files.createFolder(dataLogDefaultPath);
                }

                return dataLogDefaultPath;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of the UC800 device trends object.
        /// </summary>
        /// <param name="a_ParentDevice">Parent Device Object.</param>
        internal TUC800DeviceTrends(TDevice a_ParentDevice)
        {

            // Rejecting null here means the property getters can dereference the parent without
            // checks.
            if (a_ParentDevice == null)
            {
                throw new System.ArgumentNullException("a_ParentDevice");
            }

            m_ParentDevice = a_ParentDevice;

        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the list of trending points supported in the device.
        /// </summary>
        /// <returns>List of Trending points</returns>
        public IList<TrendLogPoint> GetTrendingPointsList()
        {
            List<TrendLogPoint> trendingPointsList = new List<TrendLogPoint>();

            AppObjectRead m_AppRead = new AppObjectRead();
            m_AppRead.ServerAddress = ParentDevice.ConnectionInfo.Address;
            m_AppRead.AddObject("/evox/dataLogs/");

            // If the read fails or the object reports an error, the method returns an empty list
            // rather than null, so callers can iterate without checking.
            if (m_AppRead.Read() == TOPBase.TStatus.DIB_SUCCESS && (!m_AppRead.HasError("/evox/dataLogs/")))
            {
                TSmartValue dataLog = m_AppRead.GetObjectSmartValue("/evox/dataLogs/");

                if (dataLog != null && !(dataLog is TSmartError) && dataLog.Error == null)
                {
                    if (dataLog.Contains("dataLogs"))
                    {
                        if (dataLog.ConstituantSmartValues["dataLogs"].Count > 0)
                        {
                            foreach (TSmartValue trendLogPoint in dataLog.ConstituantSmartValues["dataLogs"].ConstituantSmartValues.Values)
                            {
                                TrendLogPoint aLogItem = new TrendLogPoint();
                                // Each entry's Href is appended to the base path, so an Href of
                                // "log1" gives the URI "/evox/dataLogs/log1".
                                aLogItem.LogUri = @"/evox/dataLogs/"+trendLogPoint.InstanceMetadata.Href;
                                aLogItem.LogName = trendLogPoint.InstanceMetadata.DisplayName;
                                trendingPointsList.Add(aLogItem);
                            }
                        }
                    }
                }
            }

            return trendingPointsList;
        }

        public static string RemoveInvalidFileNameChars(string a_fileName)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char invalidChar in invalidChars)
            {
                // Each character that is invalid in a file name is replaced with an underscore.
                // For example, "A:B" becomes "A_B", because ':' is invalid in Windows file names.
                a_fileName = a_fileName.Replace(invalidChar.ToString(), @"_");
            }

            return a_fileName;
        }

        public bool RetrieveAllDataLogs(string a_filename, BackgroundWorker a_bgWorker, DoWorkEventArgs a_doArgs)
        {
            return false;
        }

        public bool RetrieveSelectedDataLog(TrendLogPoint trendLogPoint, string a_fileName, BackgroundWorker a_bgWorker)
        {
            // Callers must use RetrieveAllDataLogs for this device, because this method throws
            // NotSupportedException.
            throw new System.NotSupportedException("This routine is not for UC800. Use 'RetrieveAllDataLogs' ");
        }



        #endregion
        
    }
}
