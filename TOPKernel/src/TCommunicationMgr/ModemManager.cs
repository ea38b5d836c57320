using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Globalization;
using BrilaLio;
using TOPBase.TLogMgr;
using TOPKernel.TCommunicationMgr.TProtocols;

namespace TOPKernel.TCommunicationMgr
{
    /// <summary>
    /// Class that autodetects internal modems and manages them.
    /// </summary>
    internal class ModemManager : TOPKernel.TCommunicationMgr.TProtocols.IManagedProtocolComponent
    {
        /// <summary>
        /// List of modems.
        /// </summary>
        private IList<ModemInterface> m_interfaceList = null;

        /// <summary>
        /// Modems in separate pools
        /// </summary>
        private IList<ModemInterface>[] m_modemPools;

        /// <summary>
        /// List of modems found in the system
        /// </summary>
        private List<ModemInfo> m_modemList = new List<ModemInfo>();

        /// <summary>
        /// Manager.
        /// </summary>
        private TCommunicationManager m_manager;

        /// <summary>
        /// Guards pool setup, allocation and teardown so a modem is never handed out twice or
        /// closed while it is being searched.
        /// </summary>
        private object m_syncObject = new object();

        /// <summary>
        /// The numeric values double as indexes into m_modemPools and m_poolNames, so 0, 1 and 2
        /// must stay in step with those arrays. Unknown (99) is outside that range and must never
        /// reach a pool.
        /// </summary>
        private enum ModemType
        {
            Outbound_General = 0,
            Outbound_LongDuration = 1,
            Inbound = 2,
            Unknown = 99
        }

        /// <summary>
        /// Order matches ModemType: index 0 is Outbound_General, 1 is Outbound_LongDuration, 2 is
        /// Inbound. Its length sets how many pools are created.
        /// </summary>
        private static string[] m_poolNames = { "General", "Long Duration", "CISerial" };

        /// <summary>
        /// Struct that defines the information about a modem.
        /// </summary>
        private struct ModemInfo
        {
            public string DeviceName;
            public string PortName;
            public ModemType Type;
        }
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ModemManager()
        {
        }

        /// <summary>
        /// Initialize modem manager.
        /// </summary>
        /// <param name="a_parms">Parameters.</param>
        public void Initialize(IComponentParameters a_parms)
        {
            // The lock is reentrant, so GetAvailableModem can call Initialize while already
            // holding it.
            lock (m_syncObject)
            {
                // Get a list of modems on the system
                FindModems();

                // If we have an empty list, add modems
                if (m_interfaceList == null)
                {
                    // Initialize list functions
                    m_interfaceList = new List<ModemInterface>();

                    // Creates one pool per entry in m_poolNames. FindModems only assigns General
                    // or Inbound, so the Long Duration pool starts empty here.
                    m_modemPools = new IList<ModemInterface>[m_poolNames.Length];
                    for (int i = 0; i < m_modemPools.Length; ++i)
                    {
                        m_modemPools[i] = new List<ModemInterface>();
                    }
                    
                    // Inbound modems are initialized with the parameters only when a_parms is
                    // non-null. A null call builds the pools without preparing CI.
                    AddModems(a_parms);

                    // If we are adding a CI Serial port at load time, enable CI
                    if (a_parms != null)
                    {
                        // Runs only after AddModems, so every inbound modem already holds the
                        // "Pool" = 2 parameters before it starts accepting calls.
                        foreach (ModemInterface modem in m_modemPools[(int)ModemType.Inbound])
                        {
                            modem.AcceptCalls = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Terminate manager.
        /// </summary>
        internal void Destroy()
        {
            lock (m_syncObject)
            {
                // If the list of interfaces isn't null, delete them.
                if (m_interfaceList != null)
                {
                    // Closes every modem but keeps the list. Later calls still see a non-null list
                    // and will not run Initialize again.
                    foreach (ModemInterface modem in m_interfaceList)
                    {
                        modem.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Gets an available modem from the list.
        /// </summary>
        /// <param name="a_poolNumber">Application pool associated with the modem UDP port.
        /// 0 = General, 1 = Long Duration, 2 = CISerial</param>
        /// <returns>Free modem. Null if the modem is not found.</returns>
        public ModemInterface GetAvailableModem(int a_poolNumber)
        {
            // The pool number is used as an index without a range check. Only 0, 1 and 2 are
            // valid.
            int start = a_poolNumber;
            // Protect from modifying with different threads
            lock (m_syncObject)
            {
                // This lazy start is a fallback when Initialize was never called. A null argument
                // means inbound modems are neither initialized nor set to accept calls.
                if (m_interfaceList == null)
                {
                    // Call intialize without parameters, to initialize without adding CI
                    Initialize(null);
                }

                // When a pool other than CI serial is empty, use the general pool
                if ((m_modemPools[start].Count == 0) && (start != 2))
                {
                    // Example: a request for pool 1 while pool 1 is empty searches from 0 to 1, so
                    // it falls back to a General modem. An empty CI pool (2) never falls back, and
                    // the request returns null.
                    start = (int)ModemType.Outbound_General;
                }

                int stop = a_poolNumber;
                // A General request also searches pool 1, so it can take a Long Duration modem
                // when General is full. Example: a request for 0 searches pools 0 through 1.
                if (stop == 0) { stop = 1; }
                return SearchPools(start, stop);
            }
        }

        /// <summary>
        /// Searches the modem pools between the specified values.
        /// </summary>
        /// <param name="a_start">Pool identifier to start the search, inclusive</param>
        /// <param name="a_stop">Pool modem to end the search, inclusive</param>
        /// <returns>An available modem, or null if one wasn't found</returns>
        private ModemInterface SearchPools(int a_start, int a_stop)
        {
            ModemInterface modem = null;
            // Stops at the first pool that yields a free modem. Lower pool numbers are always
            // tried first.
            for (int i = a_start; (i <= a_stop) && (modem == null); ++i)
            {
                foreach (ModemInterface mdemChk in m_modemPools[i])
                {
                    if (mdemChk.Allocated == false)
                    {
                        modem = mdemChk;
                        // Marked as allocated while still inside the caller's lock, so two callers
                        // cannot receive the same modem.
                        mdemChk.Allocated = true;
                        break;
                    }
                }
            }

            if (modem == null)
            {
                TLogManager.UniqueInstance.WriteToSystemLog("Unable to find free modem");
            }

            return modem;
        }

        /// <summary>
        /// Access the list of modem names
        /// </summary>
        public IList<string> ModemNames
        {
            get
            {
                // Lists every detected modem of either type, even when Initialize has not run.
                List<string> modemNames = new List<string>(m_modemList.Count);
                foreach (ModemInfo modem in m_modemList)
                {
                    modemNames.Add(modem.DeviceName);
                }
                return modemNames;
            }
        }

        /// <summary>
        /// Get/set manager.
        /// </summary>
        public TCommunicationManager Manager
        {
            get
            {
                return m_manager;
            }
            set
            {
                m_manager = value;
            }
        }

        #region Private Functions

        /// <summary>
        /// Finds the list of modem device names and ports from the Windows registry.
        /// </summary>
        private void FindModems()
        {
            m_modemList.Clear();

            // When the SERIALCOMM key is absent there are no serial ports, so the list stays
            // empty.
            RegistryKey key = Registry.LocalMachine.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM");
            if (key == null)
            {
                return;
            }

            foreach (string valueName in key.GetValueNames())
            {
                ModemType modemType = ModemType.Unknown;

                // Only value names containing "DESerial" or "CISerial" are kept. Every other
                // serial port is skipped.
                if (valueName.Contains("DESerial"))
                {
                    // Outbound modems always go to the General pool. Nothing here assigns
                    // Outbound_LongDuration.
                    modemType = ModemType.Outbound_General;
                }
                else if (valueName.Contains("CISerial"))
                {
                    modemType = ModemType.Inbound;
                }
                else
                {
                    continue;
                }

                // The registry value is the port name passed to ModemInterface.
                string modemPortName = (string)key.GetValue(valueName);

                if (modemType == ModemType.Inbound)
                {
                    string m = string.Format(CultureInfo.InvariantCulture, "INBOUND: name={0}, value={1}",
                        valueName, modemPortName);
                    TLogManager.UniqueInstance.WriteToSystemLog(m);
                }
                else
                {
                    string m = string.Format(CultureInfo.InvariantCulture, "OUTBOUND: name={0}, value={1}",
                        valueName, modemPortName);
                    TLogManager.UniqueInstance.WriteToSystemLog(m);
                }

                ModemInfo modem;
                modem.DeviceName = valueName;
                modem.PortName = modemPortName;
                modem.Type = modemType;
                m_modemList.Add(modem);
            }
}

        /// <summary>
        /// Create modem interfaces.
        /// </summary>
        private void AddModems(IComponentParameters a_parms)
        {
            foreach (ModemInfo modem in m_modemList)
            {
                // One interface is created per detected modem, so calling this twice would add
                // duplicate entries to the pools.
                ModemInterface modemInterface = new ModemInterface(Manager, modem.PortName);
                if ((a_parms != null) && (modem.Type == ModemType.Inbound))
                {
                    // Writes "Pool" = 2 into the shared parameters object before each inbound
                    // modem reads it. This changes the caller's instance.
                    a_parms.SetParameter("Pool", 2);
                    modemInterface.Initialize(a_parms);
                }
                m_interfaceList.Add(modemInterface);
                // Type is only General or Inbound at this point, so the cast index stays in range.
                m_modemPools[(int)modem.Type].Add(modemInterface);
            }             
        }
        #endregion
    }
}
