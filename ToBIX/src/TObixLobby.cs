/*
 * Works out where a device's oBIX server and lobby live and finds the services its lobby lists.
 * The constructor stores the lobby smart value, then runs InitializeLobbyUris. That method cleans
 * up the caller's host name (GetFormattedUri) and the lobby's own instance href (GetLobbyUri),
 * then picks one case to fill the three URI strings; nothing changes them afterwards. Service
 * properties look up the lobby's children by name on every read, through GetHref and GetMeta. The
 * full-URI properties join a found href to the absolute lobby URI with URI.Add. Credentials and
 * the binary flag are plain state that callers set and read.
 */
using System;
using TObjectModel;
using TOPBase;
using TMetadata;
using TObjectModel.TObjectMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    /// <summary>
    /// Wraps a device's lobby value and derives its absolute lobby URI, server root and server
    /// base, plus service hrefs and stored credentials.
    /// </summary>
    public class TObixLobby
    {
        #region Constructors

        /// <summary>
        /// The URIs are resolved in the constructor, so a lobby with neither a usable host name nor
        /// a lobby href throws UriFormatException here.
        /// </summary>
        public TObixLobby(TSmartValue a_SVLobby, string a_StrHostName)
        {
            // The lobby must be stored first because GetLobbyUri reads it; a null lobby makes the
            // URI step throw NullReferenceException.
            m_Lobby = a_SVLobby;
            this.InitializeLobbyUris(a_StrHostName);
        }
        #endregion

        #region Properties
        public string LobbyAbsolute
        {
            get
            {
                return m_strLobbyAbsolute;
            }
        }

        public string LobbyServerRoot
        {
            get
            {
                return m_strLobbyServerRoot;
            }
        }
        public string ServerAbsolute
        {
            get
            {
                return m_strServerAbsolute;
            }
        }

        public string UserId
        {
            get
            {
                return m_UserId;
            }
        }
        public string Password
        {
            get
            {
                return m_Password;
            }
        }

        public bool HasCredentials
        {
            get { return m_HasCredentials; }
        }

        public bool IsBinary
        {
            get
            {
                return m_IsBinary;
            }
            set
            {
                m_IsBinary = value;
            }
        }

        public string BatchHref
        {
            get
            {
                // The lookup runs again on every read; nothing is cached.
                return GetHref("batch");
            }
        }

        public bool IsBatchSupported
        {
            get
            {
                return string.IsNullOrEmpty(this.BatchHref) == false;
            }
        }

        public IEvoxMetadata BatchMeta
        {
            get
            {
                return this.GetMeta("batch");
            }
        }

        public string WatchServiceHref
        {
            get
            {
                return GetHref("watchService");
            }
        }

        public bool IsWatchSupported
        {
            get
            {
                return string.IsNullOrEmpty(this.WatchServiceHref) == false;
            }
        }

        public IEvoxMetadata WatchServiceMeta
        {
            get
            {
                return this.GetMeta("watchService");
            }
        }

        /// <summary>
        /// Lobbies may list the file service as either "fileService" or "fileTransfer"; the first
        /// is preferred.
        /// </summary>
        public string FileServicesHref
        {
            get
            {
                string result = this.GetHref("fileService");
                if (result == null)
                {
                    result = this.GetHref("fileTransfer");
                }
                return result;
            }
        }

        /// <summary>
        /// Picks the metadata name to match whichever href was found; with no href at all it still
        /// asks for "fileService".
        /// </summary>
        public IEvoxMetadata FileServicesMeta
        {
            get
            {
                string str = "fileService";
                // True only when "fileService" has no href but "fileTransfer" has one, so the
                // metadata comes from the same child that FileServicesHref used.
                if (this.GetHref(str) == null && this.FileServicesHref != null)
                {
                    str = "fileTransfer";
                }
                return this.GetMeta(str);

            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the child is absent or has no oBIX metadata. A "ref" element carries
        /// the target in its value; other elements use the instance href, then the type href.
        /// </summary>
        public string GetHref(string a_ChildName)
        {
            string strUri = null;
            TSmartValue sv = null;

            // Contains is checked first, and TNotFoundException is still caught, so either way a
            // missing child ends as a null result.
            if (m_Lobby.Contains(a_ChildName) == true)
            {
                try
                {
                    sv = m_Lobby.GetSmartValue(a_ChildName);
                }
                catch (TNotFoundException)
                {
                    sv = null;
                }
            }
            else
            {
                sv = null;
            }
            if ((sv != null) && (sv.Metadata != null))
            {
                IEvoxMetadata metadata = sv.Metadata as IEvoxMetadata;
                if (metadata != null)
                {
                    if (string.CompareOrdinal("ref", metadata.ElementTypeName) == 0)
                    {
                        // The value is cast directly, so a ref whose value is not a string throws
                        // InvalidCastException.
                        strUri = (string)sv.GetValue();
                    }
                    else
                    {
                        // The instance href is preferred; the type metadata's href is only a
                        // fallback when the instance has none.
                        IEvoxMetadata instanceMeta = sv.InstanceMetadata as IEvoxMetadata;
                        if (instanceMeta != null)
                        {
                            strUri = instanceMeta.Href;
                        }
                        if (strUri == null)
                        {
                            IEvoxMetadata typeMeta = sv.Metadata as IEvoxMetadata;
                            if (typeMeta != null)
                            {
                                strUri = typeMeta.Href;
                            }
                        }
                    }
                }
            }
            return strUri;
        }

        /// <summary>
        /// Unlike GetHref, this skips the Contains check and relies on TNotFoundException alone.
        /// </summary>
        public IEvoxMetadata GetMeta(string a_ChildName)
        {
            IEvoxMetadata result = null;
            TSmartValue sv = null;
            try
            {
                sv = m_Lobby.GetSmartValue(a_ChildName);
            }
            catch (TNotFoundException)
            {
                sv = null;
            }
            if (sv != null)
            {
                result = sv.Metadata as IEvoxMetadata;
            }
            return result;
        }

        /// <summary>
        /// Once set, HasCredentials stays true; there is no way to clear it.
        /// </summary>
        public void SetCredentials(string a_UsedId, string a_Pwd)
        {
            // Only the flag is forced; null or empty user ids and passwords are stored as given.
            m_HasCredentials = true;
            m_UserId = a_UsedId;
            m_Password = a_Pwd;
        }

        #endregion

        #region IObixLobby Members

        public string FileServicesFullUri
        {
            get
            {
                string result = null;
                // FileServicesHref is evaluated twice here, so each lookup is repeated;
                // BatchFullUri below keeps the href in a local instead.
                if (string.IsNullOrEmpty(this.FileServicesHref) == false)
                {
                    // Service hrefs are resolved relative to the absolute lobby URI, not the
                    // server base.
                    result = URI.Add(m_strLobbyAbsolute, this.FileServicesHref);
                }
                return result;
            }
        }

        public string BatchFullUri
        {
            get
            {
                string result = null;
                string batchHref = this.BatchHref;
                if (string.IsNullOrEmpty(batchHref) == false)
                {
                    result = URI.Add(m_strLobbyAbsolute, batchHref);
                }
                return result;
            }
        }

        #endregion

        #region Data

        public TSmartValue SmartValue
        {
            get
            {
                return m_Lobby;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Four cases: both URIs present and equal; a relative lobby href under a known host; only
        /// an absolute lobby href; only an absolute host URI. Anything else throws.
        /// </summary>
        protected void InitializeLobbyUris(string a_HostName)
        {
            // Both inputs are normalized first: the host gets a scheme and a trailing slash, and
            // the lobby href gets a trailing slash (plus a leading one if relative). This lets the
            // ordinal, case-insensitive comparison below match the same address written two ways.
            string formattedUri = GetFormattedUri(a_HostName);
            string lobbyUri = this.GetLobbyUri();
            if ((string.IsNullOrEmpty(formattedUri) == false) && (!string.IsNullOrEmpty(lobbyUri)))
            {
                if (string.Compare(formattedUri, lobbyUri, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.InitializeLobbyUrisUsingAbsolute(lobbyUri);
                }
                else
                {
                    // An absolute lobby href that differs from the host URI cannot be reconciled
                    // and is rejected.
                    if (Uri.IsWellFormedUriString(lobbyUri, UriKind.Absolute) == false)
                    {
                        // The relative href is normalized to "/path/", e.g. "obix" becomes
                        // "/obix/".
                        this.m_strLobbyServerRoot = lobbyUri;
                        if (this.m_strLobbyServerRoot.StartsWith("/", System.StringComparison.Ordinal) == false)
                        {
                            this.m_strLobbyServerRoot = "/" + this.m_strLobbyServerRoot;
                        }
                        if (this.m_strLobbyServerRoot.EndsWith("/", System.StringComparison.Ordinal) == false)
                        {
                            this.m_strLobbyServerRoot += "/";
                        }
                        // The lobby absolute is the host URI itself; the relative href is not
                        // appended to it.
                        this.m_strLobbyAbsolute = formattedUri;
                        int index = this.m_strLobbyAbsolute.LastIndexOf(this.m_strLobbyServerRoot);
                        if (index > 0)
                        {
                            this.m_strServerAbsolute = this.m_strLobbyAbsolute.Substring(0, index + 1);
                        }
                    }
                    else
                    {
                        throw new UriFormatException("Invalid uri's in lobby " + lobbyUri);
                    }
                }
            }
            else if (string.IsNullOrEmpty(formattedUri) && Uri.IsWellFormedUriString(lobbyUri, UriKind.Absolute))
            {
                this.InitializeLobbyUrisUsingAbsolute(lobbyUri);
            }
            else if (string.IsNullOrEmpty(lobbyUri) && Uri.IsWellFormedUriString(formattedUri, UriKind.Absolute))
            {
                this.InitializeLobbyUrisUsingAbsolute(formattedUri);
            }
            else
            {
                throw new UriFormatException("Invalid uri's in lobby");
            }
        }


        protected void InitializeLobbyUrisUsingAbsolute(string a_AbsUri)
        {
            if (a_AbsUri == null)
            {
                throw new ArgumentNullException("a_AbsUri");
            }
            this.m_strLobbyAbsolute = a_AbsUri;
            // Trailing slashes are removed so that the last "/" found below separates the server
            // part from the final path segment.
            this.m_strLobbyServerRoot = a_AbsUri.TrimEnd(new char[]
			{
				'/'
			});
            int schemeEnd = this.m_strLobbyServerRoot.IndexOf("://", System.StringComparison.Ordinal);
            int index = this.m_strLobbyServerRoot.LastIndexOf("/", System.StringComparison.Ordinal);
            if (index > 0 && (schemeEnd < 0 || index > schemeEnd + 2))
            {
                this.m_strServerAbsolute = this.m_strLobbyServerRoot.Substring(0, index);
                this.m_strLobbyServerRoot = this.m_strLobbyServerRoot.Substring(index + 1);
            }
            else
            {
                this.m_strServerAbsolute = a_AbsUri;
                this.m_strLobbyServerRoot = "/";
            }
        }

        private static string GetFormattedUri(string a_strUri)
        {
            string result = null;
            if (string.IsNullOrEmpty(a_strUri) == false)
            {
                // Surrounding whitespace is removed before the scheme check, so " devhost " is
                // treated like "devhost".
                result = a_strUri.Trim();
                if (result.StartsWith("http://", StringComparison.OrdinalIgnoreCase) == false
                    && result.StartsWith("https://", StringComparison.OrdinalIgnoreCase) == false)
                {
                    result = URI.Add("http://", result);
                }
                if (result.EndsWith("/", StringComparison.Ordinal) == false)
                {
                    result += "/";
                }
            }
            return result;
        }

        /// <summary>
        /// Null when the lobby has no instance href. Absolute hrefs get a trailing slash; relative
        /// ones get both leading and trailing slashes.
        /// </summary>
        private string GetLobbyUri()
        {
            string result = null;

            if ((m_Lobby.InstanceMetadata != null) && (m_Lobby.InstanceMetadata.Href != null))
            {
                result = m_Lobby.InstanceMetadata.Href;

                // The absolute check decides the form: "obix" is relative and becomes "/obix/",
                // while an absolute href only gets a trailing slash.
                if (Uri.IsWellFormedUriString(result, UriKind.Absolute))
                {

                    if (result.EndsWith("/") == false)
                    {
                        result = result + "/";
                    }
                }
                else
                {
                    if (result.EndsWith("/") == false)
                    {
                        result = result + "/";
                    }
                    if (result.StartsWith("/") == false)
                    {
                        result = "/" + result;
                    }
                }
            }
            return result;
        }


        #endregion

        #region Private members

        private TSmartValue m_Lobby = null;
        /// <summary>
        /// Stays null when the host URI does not contain the relative lobby root.
        /// </summary>
        private string m_strServerAbsolute = null;
        /// <summary>
        /// Holds "/path/" in the relative-href case, a bare last segment such as "obix" after an
        /// absolute split, or "/" when there is no path.
        /// </summary>
        private string m_strLobbyServerRoot = null;
        private string m_strLobbyAbsolute = null;
        private string m_UserId;
        private string m_Password;
        private bool m_HasCredentials;
        private bool m_IsBinary;

        #endregion
    }
}
