using TObjectModel.TObjectMgr;

namespace Melremex.TTU.TTUFramework.Interface
{
    /// <summary>
    /// Class for a V-Mac entry
    /// </summary>
    public struct VMacEntry
    {
        /// <summary>
        /// Being a struct, a copy of an entry holds its own copies of these fields, so changing the
        /// copy leaves the stored entry as it was.
        /// </summary>
        TSmartValue lobby;
        string l_LobbyURI;
        /// <summary>
        /// The backing field for Rotary; it keeps the rotary address even though its name says
        /// short address.
        /// </summary>
        int shortAddress;
        /// <summary>
        /// Gets/sets the rotary address of the entry
        /// </summary>
        public int Rotary
        {
            get { return shortAddress; }
            set { shortAddress = value; }
        }

        /// <summary>
        /// Gets/sets the lobby data
        /// </summary>
        public TSmartValue LobbyData
        {
            get { return lobby; }
            set { lobby = value; }
        }

        /// <summary>
        /// Gets/sets the uri for the lobby row
        /// </summary>
        public string LobbyURI
        {
            get { return l_LobbyURI; }
            set { l_LobbyURI = value; }
        }

    }
}
