using System;
using System.Collections.Generic;
using TOPBase;
using System.Collections;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    internal class TObixLobbyManager
    {
        /// <summary>
        /// Private, so instances come only from UniqueInstance, which also creates the table that
        /// every other member uses.
        /// </summary>
        private TObixLobbyManager() { }

        public static TObixLobbyManager UniqueInstance
        {
            get
            {
                if ((m_pUniqueInstance == null) && (m_pUniqueInstance == null))
                {
                    m_pUniqueInstance = new TObixLobbyManager();
                    m_pUniqueInstance.privateInitialize();
                }
                return m_pUniqueInstance;
            }
        }

        private void privateInitialize()
        {
            m_pLobbyTable = new Dictionary<string, TObixLobby>();
        }

        public TObixLobby Get(string a_strDeviceUri)
        {
            // Null is returned both when no entry exists and when the URI normalizes to nothing.
            TObixLobby result = null;
            string FormattedUri = FormLobbyCacheUri(a_strDeviceUri);
            if (string.IsNullOrEmpty(FormattedUri) == false)
            {
                m_pLobbyTable.TryGetValue(FormattedUri,out result);
            }
            return result;
        }

        /// <summary>
        /// Overwrites any lobby already stored under the same normalized key. A null lobby may be
        /// stored, and HasLobby then reports it as absent.
        /// </summary>
        public void Set(string a_strDeviceUri, TObixLobby a_Lobby)
        {
            string FormattedUri = FormLobbyCacheUri(a_strDeviceUri);
            if (string.IsNullOrEmpty(FormattedUri) == false)
            {
                m_pLobbyTable[FormattedUri] = a_Lobby;
            }
        }

        /// <summary>
        /// Keys the lobby by its own ServerAbsolute value. Unlike the other overload, an empty
        /// address throws here instead of being ignored.
        /// </summary>
        public void Set(TObixLobby a_Lobby)
        {
            string devUri = a_Lobby.ServerAbsolute;
            if (string.IsNullOrEmpty(devUri) == false)
            {
                this.Set(devUri, a_Lobby);
            }
            else
            {
                throw new UriFormatException("No device uri in lobby");
            }
        }



        public void Remove(string a_strDeviceUri)
        {
            string FormattedUri = FormLobbyCacheUri(a_strDeviceUri);
            if (string.IsNullOrEmpty(FormattedUri) == false)
            {
                m_pLobbyTable.Remove(FormattedUri);
            }
        }

        public bool HasLobby(string a_strDeviceUri)
        {
            // True only if an entry exists and is non-null, so an entry set to null counts as no
            // lobby.
            bool result = false;
            string FormattedUri = FormLobbyCacheUri(a_strDeviceUri);
            if (string.IsNullOrEmpty(FormattedUri) == false)
            {
                TObixLobby lobby = null;
                if (m_pLobbyTable.TryGetValue(FormattedUri,out lobby))
                {
                    result = (lobby != null);
                }
            }
            return result;
        }

        //
        // strips off "http://" prefix, trailing "/" characters and "evox" segment
        //
        public static string FormLobbyCacheUri(string a_strUri)
        {
            string result = null;

            if (string.IsNullOrEmpty(a_strUri) == false)
            {
                result = a_strUri.Trim();
                // All trailing slashes go before the /evox test, so "a/evox//" becomes "a/evox"
                // and then "a".
                if (result.EndsWith("/", StringComparison.Ordinal) == true)
                {
                    result = result.TrimEnd(new char[] { '/' });
                }
                if (result.EndsWith("/evox", StringComparison.Ordinal) == true)
                {
                    result = result.Substring(0, result.LastIndexOf("/evox", StringComparison.Ordinal));
                }
                if (result.StartsWith("http://", StringComparison.OrdinalIgnoreCase) == true)
                {
                    // Cutting one character fewer than the prefix length leaves a leading slash,
                    // which the next step strips along with any others.
                    result = result.Substring("http://".Length - 1);
                }
                if (result.StartsWith("/", StringComparison.Ordinal) == true)
                {
                    result = result.TrimStart(new char[] { '/' });
                }

            }
            return result;
        }

        internal void Clear()
        {
            // Empties the cache but keeps the same instance and table.
            m_pLobbyTable.Clear();
        }

        private static TObixLobbyManager m_pUniqueInstance = null;

        private IDictionary<string,TObixLobby> m_pLobbyTable;

    }
}
