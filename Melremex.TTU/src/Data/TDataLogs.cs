/*
 * Keeps one device's data logs in memory and syncs them with either the device or a configuration
 * file, depending on the connection type. Loading fills the collection, skipping any log whose URI
 * is already loaded or is waiting to be deleted. Edits then set IsNew, IsModified or IsDeleted
 * flags on each log, and DeleteDatalog parks existing logs in a pending-delete list. SaveDatalogs
 * later pushes deletions first and then new and changed logs. CancelDatalogChanges undoes the
 * pending edits instead. Every device or file call goes through one lazily created AppDataLog,
 * which all TDataLog instances share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OPSupport;
using OPSupport.App;
using TObjectModel;
using TOPBase;

namespace Melremex.TTU.Data
{
    internal class TDataLogs : IDataLogs
    {
        #region "Fields"
        TPointDevice m_device = null;
        /// <summary>
        /// Working set of logs that callers see through DataLogs; DeleteDatalog and
        /// CancelDatalogChanges remove entries from it directly.
        /// </summary>
        List<IDataLog> m_datalogs = new List<IDataLog>();
        /// <summary>
        /// Logs that existed before and were deleted by the user; they stay here until a save
        /// succeeds or a cancel restores them. Lookups check this list so such logs are not loaded
        /// or created again.
        /// </summary>
        IList<IDataLog> m_deletedDatalogs = new List<IDataLog>();
        /// <summary>
        /// Created on first use through AppDL and shared by every TDataLog this class creates.
        /// </summary>
        AppDataLog m_appDataLog;
        #endregion

        #region "Constructor"
        public TDataLogs( TPointDevice a_device )
        {
            m_device = a_device;
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Collection of datalogs.
        /// </summary>
        public ICollection<IDataLog> DataLogs
        {
            get
            {
                return m_datalogs;
            }
        }

        public AppDataLog AppDL
        {
            get
            {
                // Lazy creation means no AppDataLog exists until a load, save or lookup first
                // needs one.
                if ( m_appDataLog == null )
                {
                    m_appDataLog = new AppDataLog( m_device );
                }
                return m_appDataLog;
            }
        }
        #endregion

        #region "Public methods"

        /// <summary>
        /// Gets all the datalogs from the device and loads it into the datalogs property.
        /// </summary>
        public void LoadDatalogs()
        {
            // Marks the data log collection as busy for the whole load; it is set back to false at
            // the end.
            DatalogsMutex.IsBusy = true;

            // In file mode the full log definitions come from the file; otherwise only a
            // limited-detail summary is read from the device.
            if ( m_device.ConnectionInfo.ConnectionType == ConnectionType.File )
            {
                AppDL.LoadDataLogsFromFile( m_device.ConnectionInfo.FileName );
                // Each key is a log index held as a string, so it is converted to int before the
                // log is read.
                foreach ( string logidx in AppDL.LogsData.ConstituantSmartValueKeys )
                {
                    IDataLog objDataLog = new TDataLog( AppDL );
                    objDataLog.ReadDataLog( Convert.ToInt32( logidx ) );
                    // The Count check only skips the duplicate search when the collection is
                    // empty; both branches add the log.
                    if ( DataLogs.Count > 0 )
                    {
                        if ( CheckDataLogExists( objDataLog ) == false )
                        {
                            DataLogs.Add( objDataLog );
                        }
                    }
                    else
                    {
                        DataLogs.Add( objDataLog );
                    }
                }
            }
            else
            {
                TSmartData objAppDataLog = AppDL.ReadAllLogsWithLimitedDetailsFromDevice();
                foreach ( string item in objAppDataLog.ConstituantSmartValueKeys )
                {
                    IDataLog objDataLog = new TDataLog( AppDL );
                    // ReadDataLogLight fills the log from the summary already fetched, so loading
                    // from a device costs one read instead of one per log.
                    objDataLog.ReadDataLogLight( objAppDataLog, Convert.ToInt32( item ) );
                    if ( DataLogs.Count > 0 )
                    {
                        if ( CheckDataLogExists( objDataLog ) == false )
                        {
                            DataLogs.Add( objDataLog );
                        }
                    }
                    else
                    {
                        DataLogs.Add( objDataLog );
                    }
                }
            }
            DatalogsMutex.IsBusy = false;
        }

        /// <summary>
        /// Matches on LogURI rather than on object identity, so a freshly read copy of an already
        /// loaded or pending-delete log counts as existing. Both lists are always searched, even
        /// after a match in the first.
        /// </summary>
        private bool CheckDataLogExists( IDataLog a_dataLog )
        {
            bool b_Exists = false;

            foreach ( IDataLog objLog in DataLogs )
            {
                if ( objLog.LogURI.Equals( a_dataLog.LogURI ) )
                {
                    b_Exists = true;
                    break;
                }
            }
            foreach ( IDataLog objLog in m_deletedDatalogs )
            {
                if ( objLog.LogURI.Equals( a_dataLog.LogURI ) )
                {
                    b_Exists = true;
                    break;
                }
            }

            return b_Exists;
        }

        /// <summary>
        /// Linear search by LogIndex. Returns the first match, or null when none matches, including
        /// index 0.
        /// </summary>
        public IDataLog GetDataLog( int a_logIndex )
        {
            IDataLog dataLog = null;

            foreach ( IDataLog dl in DataLogs )
            {
                if ( dl.LogIndex == a_logIndex )
                {
                    dataLog = dl;
                    break;
                }
            }
            return dataLog;
        }

        /// <summary>
        /// True when the data log at the index logs a multistate point, whose values carry state
        /// texts.
        /// </summary>
        public bool GetRegisteredStateText(int a_logIndex)
        {
            IDataLog l_dataLog = GetDataLog(a_logIndex);
            // A missing log or an empty property URI gives false rather than an exception.
            if (l_dataLog == null || string.IsNullOrEmpty(l_dataLog.PropertyURI))
            {
                return false;
            }
            TPointType l_pointType = TPointUtilities.GetPointTypeByUri(l_dataLog.PropertyURI);
            return l_pointType == TPointType.MultiState_Input || l_pointType == TPointType.MultiState_Output
                || l_pointType == TPointType.MultiState_Variable;
        }
        /// <summary>
        /// Returns the data log associated with a point property.
        /// If the data log is not yet loaded, it is read from the device.
        /// </summary>
        /// <returns></returns>
        internal IDataLog GetDataLog( string a_propertyURI )
        {

            IDataLog dataLog = null;
            // A result of 0 means no matching log was found, either in memory or on the device.
            int logIndex = GetAssociatedDatalogIndex( a_propertyURI );

            dataLog = GetDataLog( logIndex );

            if ( dataLog != null )
            {
                return dataLog;
            }

            // In file mode there is nothing to read from, so a log that is not found is replaced
            // by a newly created one.
            if ( m_device.ConnectionInfo.ConnectionType == ConnectionType.File )
            {
                dataLog = m_device.Datalogs.CreateDatalog();
            }
            else
            {
                // The dataLog null test always holds here because of the early return above; the
                // logIndex check skips the device read when no index was found.
                if ( ( dataLog == null ) && ( logIndex > 0 ) )
                {
                    if ( AppDL.RetrieveLogDetailsFromDevice( "evox/trend/log/" + logIndex.ToString() ) == TStatus.OK )
                    {
                        dataLog = new TDataLog( AppDL );
                        dataLog.IsNew = false;
                        dataLog.ReadDataLog( logIndex );

                        // A log that is pending deletion is still returned to the caller but is
                        // not put back into the collection.
                        bool isDeleted = false;
                        foreach ( IDataLog log in m_deletedDatalogs )
                        {
                            if ( dataLog.LogURI.Equals( log.LogURI ) )
                            {
                                isDeleted = true;
                                break;
                            }
                        }

                        if ( !isDeleted && !DataLogs.Contains( dataLog ) )
                        {
                            DataLogs.Add( dataLog );
                        }
                    }
                }
            }
            return dataLog;
        }


        /// <summary>
        /// Finds the log by its naming rule, "Log_" plus the point's status name. The point URI is
        /// the /evox-prefixed path up to and including the last slash; for example,
        /// "/points/ai1/value" becomes "/evox/points/ai1/".
        /// </summary>
        private int GetAssociatedDatalogIndex( string a_ptUri )
        {
            int iLogIdx = 0;

            string propertyUri = @"/evox" + a_ptUri.Substring( 0, a_ptUri.LastIndexOf( '/' ) + 1 );

            IPointBase point = m_device.Points.GetPoint( propertyUri );

            if ( point != null )
            {
                foreach ( IDataLog l_objTmpDataLog in DataLogs )
                {
                    // In-memory names are compared against the point name cut to its first 60
                    // characters.
                    string objName = point.PointStatusInfo.Name.Length > 60 ? point.PointStatusInfo.Name.Substring( 0, 60 ) : point.PointStatusInfo.Name;

                    if ( l_objTmpDataLog.DataLogName == @"Log_" + objName )
                    {
                        return l_objTmpDataLog.LogIndex;
                    }
                }

                if ( m_device.ConnectionInfo.ConnectionType != ConnectionType.File )
                {
                    // The device lookup is keyed by the full property URI and compares against the
                    // untruncated point name.
                    Dictionary<int, string> loginfos = AppDL.GetDataLogInfo( a_ptUri );
                    if ( loginfos != null && loginfos.Count > 0 )
                    {
                        foreach ( KeyValuePair<int, string> info in loginfos )
                        {
                            if ( info.Value.ToString() == @"Log_" + point.PointStatusInfo.Name )
                            {
                                return info.Key;
                            }
                        }
                    }
                }
            }
            return iLogIdx;
        }

        public void LoadDataLog( ref IDataLog objDataLog, string pointUri )
        {

        }

        /// <summary>
        /// New logs take the lowest free index and are added straight away, so they show up in
        /// DataLogs and in GetUpdatedDatlogList before any save.
        /// </summary>
        public IDataLog CreateDatalog()
        {
            IDataLog datalog = null;
            datalog = new TDataLog( AppDL )
            {
                IsNew = true,
                LogIndex = GetAvailableLogIndex()
            };
            DataLogs.Add( datalog );

            return datalog;
        }

        /// <summary>
        /// Returns the smallest positive index not in use. It merges the device's instance list
        /// with the in-memory logs and frees the indexes of pending deletes. Example: device
        /// [1,2,4], log 2 pending delete, in-memory indexes 1 and 3 gives [1,3,4] after sorting;
        /// ctr moves from 1 to 2, stops at 3 and returns 2.
        /// </summary>
        private int GetAvailableLogIndex()
        {
            ArrayList instances = new ArrayList();
            int ctr = 1;

            if ( m_device.ConnectionInfo.ConnectionType != ConnectionType.File )
            {
                // In file mode no device list is fetched, so only the in-memory logs occupy
                // indexes.
                instances = AppDL.GetDataLogInstanceList();
            }

            foreach ( IDataLog Delog in m_deletedDatalogs )
            {
                if ( instances.Contains( Delog.LogIndex ) )
                {
                    instances.Remove( Delog.LogIndex );
                }
            }

            if ( DataLogs.Count > 0 )
            {
                foreach ( IDataLog datalog in DataLogs )
                {
                    if ( !instances.Contains( datalog.LogIndex ) )
                    {
                        instances.Add( datalog.LogIndex );
                    }
                }
            }

            // Sorting is needed so the scan can stop at the first gap; the cast below expects
            // every entry to be an int.
            instances.Sort();

            foreach ( object obj in instances )
            {
                if ( ( int )obj != ctr )
                {
                    break;
                }
                ctr++;
            }
            return ctr;
        }

        /// <summary>
        /// Saves all the datalogs to the device.
        /// </summary>
        public TStatus SaveDatalogs( bool a_IsSaveToFile )
        {
            TStatus rstatus = TStatus.OK;

            if ( a_IsSaveToFile == false )
            {
                rstatus = SaveToDevice();
            }
            else
            {
                rstatus = SaveToFile();
            }
            return rstatus;
        }

        /// <summary>
        /// Deletes first, then writes new and changed logs, then updates the user trend list for
        /// the steps that succeeded.
        /// </summary>
        private TStatus SaveToDevice()
        {
            TStatus rstatus = TStatus.OK;
            List<int> deletedTrendIndex = new List<int>();
            List<int> newTrendIndex = new List<int>();

            // Only entries still flagged IsDeleted are processed, which lets a restored log skip
            // deletion.
            foreach ( IDataLog log in m_deletedDatalogs )
            {
                if ( log.IsDeleted == true )
                {
                    log.Delete();
                    if ( log.IsNew == false )
                    {
                        // Only logs that already exist on the device are deleted there; rstatus
                        // keeps the first failed delete result.
                        TStatus dstatus = AppDL.DeleteDatalog( log.LogURI );
                        if ( rstatus == TStatus.OK )
                        {
                            rstatus = dstatus;
                        }
                        deletedTrendIndex.Add( log.LogIndex );
                    }
                }
            }
            // The list holds only new or modified logs that are not deleted, so every entry is
            // saved locally before one batched WriteLogs call.
            IList<IDataLog> list = GetUpdatedDatlogList();
            ArrayList indexList = new ArrayList();

            foreach ( IDataLog log in list )
            {
                if ( ( log.IsModified ) || ( log.IsNew ) )
                {
                    log.Save();
                    indexList.Add( log.LogIndex );
                }
            }
            // The write status is kept apart from the delete status and combined at the end.
            TStatus wstatus = TStatus.OK;
            if ( list.Count > 0 )
            {
                wstatus = AppDL.WriteLogs( indexList );
            }

            foreach ( IDataLog log in list )
            {
                if ( wstatus != TStatus.OK )
                {
                    break;
                }
                if ( log.IsNew )
                {
                    newTrendIndex.Add( log.LogIndex );
                }

                // Flags are cleared only after a successful write, so failed changes are retried
                // on the next save.
                log.IsModified = false;
                log.IsCopied = false;
                log.IsNew = false;
            }

            // The pending-delete list and the user trend deletions are committed only when every
            // delete succeeded, so failed deletes are attempted again on the next save.
            if ( rstatus == TStatus.OK )
            {
                if ( deletedTrendIndex.Count > 0 )
                {
                    m_device.TTUConfiguration.UpdateUserCreatedTrends( deletedTrendIndex, UserAction.Delete );
                }
                m_deletedDatalogs.Clear();
            }
            if ( ( wstatus == TStatus.OK ) && ( newTrendIndex.Count > 0 ) )
            {
                m_device.TTUConfiguration.UpdateUserCreatedTrends( newTrendIndex, UserAction.Add );
            }
            // A delete failure takes priority over the write result in the returned status.
            if ( rstatus == TStatus.OK )
            {
                rstatus = wstatus;
            }
            return rstatus;
        }

        private TStatus SaveToFile()
        {
            TStatus rstatus = TStatus.OK;

            // A missing file name is asked from the device; if it is still empty, FILE_NOT_FOUND
            // is returned and nothing is saved.
            if ( string.IsNullOrEmpty( m_device.ConnectionInfo.FileName ) )
            {
                m_device.ConnectionInfo.FileName = m_device.GetFileName();
            }
            if ( string.IsNullOrEmpty( m_device.ConnectionInfo.FileName ) == false )
            {
                foreach ( IDataLog log in m_deletedDatalogs )
                {
                    if ( log.IsDeleted == true )
                    {
                        log.Delete();
                    }
                }

                IList<IDataLog> list = GetUpdatedDatlogList();

                foreach ( IDataLog log in list )
                {
                    if ( ( log.IsModified ) || ( log.IsNew ) )
                    {
                        log.Save();
                    }
                }
                // A file connection writes what is in memory. A live connection saving to a file
                // first fetches any trends that AppDL does not yet hold, so the file gets every
                // log.
                if ( m_device.ConnectionInfo.ConnectionType == ConnectionType.File )
                {
                    rstatus = AppDL.WriteDataLogsToFile( m_device.ConnectionInfo.FileName );

                    // Here flags are cleared whatever the write status, unlike the device path,
                    // but the pending-delete list is still cleared only on success.
                    foreach ( IDataLog log in list )
                    {
                        log.IsModified = false;
                        log.IsCopied = false;
                        if ( log.IsNew )
                        {
                            log.IsNew = false;
                        }

                    }

                    if ( rstatus == TStatus.OK )
                    {
                        m_deletedDatalogs.Clear();
                    }
                }
                else
                {
                    // If it is offline point editing get the trend details from device not present in file
                    foreach ( TDataLog datalog in DataLogs )
                    {
                        // LogsData is keyed by the index as a string, the same form used when
                        // loading.
                        if ( !AppDL.LogsData.ConstituantSmartValueKeys.Contains( datalog.LogIndex.ToString() ) )
                        {
                            AppDL.RetrieveLogDetailsFromDevice( datalog.LogURI );
                        }
                    }
                    // Save all trends from device to xml file
                    rstatus = AppDL.WriteDataLogsToFile( m_device.ConnectionInfo.FileName );
                }

            }
            else
            {
                rstatus = TStatus.FILE_NOT_FOUND;
            }

            return rstatus;
        }

        /// <summary>
        /// Marks the data log for deletion and removes it from the collection.
        /// </summary>
        /// <param name="a_datalog"></param>
        public void DeleteDatalog( IDataLog a_datalog )
        {
            if ( a_datalog != null )
            {
                if ( a_datalog.IsNew == false )
                {
                    m_deletedDatalogs.Add( a_datalog );
                }
                a_datalog.IsDeleted = true;
                DataLogs.Remove( a_datalog );
            }
        }

        /// <summary>
        /// Reloads the data logs from device.
        /// </summary>
        public void CancelDatalogChanges()
        {
            IList<IDataLog> list = GetUpdatedDatlogList();
            foreach ( IDataLog log in list )
            {
                if ( log.IsNew )
                {
                    log.Delete();
                    DataLogs.Remove( log );
                }
                else
                {
                    log.ReadDataLog( log.LogIndex );
                    log.IsModified = false;
                }
            }
            foreach ( IDataLog datalog in m_deletedDatalogs )
            {
                datalog.ReadDataLog( datalog.LogIndex );
                m_device.Datalogs.DataLogs.Add( datalog );
            }
            m_deletedDatalogs.Clear();
        }
        #endregion

        #region "Private methods"
        /// <summary>
        /// FindAll returns a new list, so callers may remove items from m_datalogs while walking
        /// the result.
        /// </summary>
        private IList<IDataLog> GetUpdatedDatlogList()
        {
            return m_datalogs.FindAll( delegate( IDataLog l_datalog )
            {
                return ( ( l_datalog.IsNew || l_datalog.IsModified ) && ( !l_datalog.IsDeleted ) );
            } );
        }
        #endregion


        /// <summary>
        /// Selects logs bound to the point URI or carrying the given index. Indexes are collected
        /// first because DeleteDatalog removes items from DataLogs, which cannot change while it is
        /// being enumerated.
        /// </summary>
        internal void DeleteAllDataLogsRelatedToPoint( string a_pointUri, int a_logIndex )
        {
            ArrayList tempLogIndexes = new ArrayList();

            foreach ( IDataLog dLog in DataLogs )
            {
                if ( dLog.PropertyURI == a_pointUri )
                {
                    tempLogIndexes.Add( dLog.LogIndex );
                }
                else if ( dLog.LogIndex == a_logIndex )
                {
                    tempLogIndexes.Add( dLog.LogIndex );
                }

            }

            if ( tempLogIndexes != null && tempLogIndexes.Count > 0 )
            {
                foreach ( int idx in tempLogIndexes )
                {
                    IDataLog dLog = GetDataLog( idx );
                    if ( dLog != null )
                    {
                        DeleteDatalog( dLog );
                    }
                }
            }
        }

        /// <summary>
        /// Bypasses the in-memory collection and deletes on the device every log that the device
        /// reports for each point's value property. The returned status is that of the last delete
        /// issued, or OK when none was issued.
        /// </summary>
        internal TStatus DeleteRelatedDataLogsFromDevice( ArrayList l_deletedPointUris )
        {
            TStatus t_status = TStatus.OK;
            string t_ttuUri, t_ptUri;

            foreach ( string uri in l_deletedPointUris )
            {
                // Point URIs arrive with an "/evox/" prefix; it is turned into "/" before "value"
                // is appended for the device lookup.
                t_ptUri = uri.Replace( "/evox/", "/" );

                Dictionary<int, string> t_logInfo = AppDL.GetDataLogInfo( TOPBase.URI.Add( t_ptUri, "value" ) );
                if ( t_logInfo != null && t_logInfo.Count > 0 )
                {
                    foreach ( int logIndex in t_logInfo.Keys )
                    {
                        t_ttuUri = String.Format( "evox/trend/log/{0}", logIndex );
                        t_status = AppDL.DeleteDatalog( t_ttuUri );
                    }
                }
            }
            return t_status;
        }
    }
}
