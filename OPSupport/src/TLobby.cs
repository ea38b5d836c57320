using System;
using TObjectModel.TObjectMgr;
using TOPBase;


namespace OPSupport
{
    /// <summary>
    ///  A class to read the lobby of a controller and to build the
    ///  corresponding Obix or Evox lobby object.
    /// </summary>
    public class TLobby
    {
        /// <summary>
        ///  Reads the OBIX lobby file from a controller. Call before actually issuing
        ///  any request. Check the various services available there after, and
        ///  perform corresponding action.
        /// 
        ///  <param name="a_ServerAddress">OPC or OBIX controller address.</param>    
        ///  @return  Lobby object if found. Null if no lobby object is returned, because of an error in 
        ///  reading lobby or lobby not supported in controller.
        /// </summary>
        public static TObixLobby ReadLobby(string a_ServerAddress)
        {
            // This stays null for an empty address. In that case the Evox read is skipped and only
            // the Obix read runs.
            TEvoxURI evoxAddress = null;

            // Null is rejected explicitly, but an empty string is accepted and handled below.
            if (a_ServerAddress == null)
            {
                throw new System.ArgumentNullException("a_ServerAddress");
            }
            
            if (a_ServerAddress != string.Empty)
            {
                if (!a_ServerAddress.StartsWith("http://", StringComparison.Ordinal))
                {
                    a_ServerAddress = "http://" + a_ServerAddress;
                }

                evoxAddress = new TEvoxURI(a_ServerAddress);

            }

            // Read using BACnetEvox
            TSmartValue lobbySV = null;

            TObixLobby lobby = null;

            // This is only ever set by the Evox read. A lobby that comes from the Obix fallback
            // always reports SupportsBinary as false.
            bool supportsBinary = false;

            // The Evox read is tried first, because it also reports binary support. The Obix read
            // runs only when the Evox read yields nothing.
            if (evoxAddress != null)
            {
                lobbySV = ReadEvoxLobby(evoxAddress, out supportsBinary);
            }

            // Read using ObixBase
            if (lobbySV != null)
            {
                // A lobby read through the Evox path is wrapped as a TEvoxLobby, so callers can
                // cast it to reach the Evox-only queries.
                lobby = new TEvoxLobby(lobbySV);
                
            }
            else
            {
                lobbySV = ReadObixLobby(evoxAddress);

                if (lobbySV != null)
                {
                    lobby = new TObixLobby(lobbySV);
                }
            }

            // A non-null lobbySV means one of the branches above built a lobby, so lobby is
            // non-null here.
            if (lobbySV != null)
            {
                lobby.SupportsBinary = supportsBinary;
            }
            
            return lobby;

        }

        ///<summary>Reads the Evox lobby file from a controller using Evox library.
        ///</summary>
        ///<param name="a_ServerAddress">OPC or OBIX controller address.</param>
        ///<param name="a_SupportsBinary"> true if binary is supported in the controller else false.</param>
        ///<returns>Evox Lobby object if found. Null if no Evox lobby object is returned, because of an 
        ///error in reading Evox lobby or Evox lobby not supported in controller.</returns>
        private static TSmartValue ReadEvoxLobby(TEvoxURI a_ServerAddress, out bool a_SupportsBinary)
        {
            TSmartValue lobbySV = null;
            a_SupportsBinary = false;

            // The device is registered only when the connection manager exists and its link is
            // initialized. Otherwise null is returned without any attempt.
            TConnectionManager connectionManager = TConnectionManager.UniqueInstance;

            if (connectionManager != null && connectionManager.LinkInitialized)
            {
                try
                {
                    // AddDevice returns the lobby and the binary flag together. If it throws,
                    // a_SupportsBinary keeps the false it was set to above.
                    connectionManager.AddDevice(a_ServerAddress.Identifier.AbsoluteUri, out lobbySV, out a_SupportsBinary);
                }
                catch (SmartValueReadException e)
                {
                    Console.WriteLine(e.Message);

                    // If an error happened -> lobbySV = null
                    lobbySV = null;
                }
            }

            return lobbySV;
        }

        ///<summary>Reads the Obix lobby file from a controller using Obix base library.
        ///</summary>
        ///<param name="a_ServerAddress">OPC or OBIX controller address.</param>
        ///<returns>Obix Lobby object if found. Null if no Obix lobby object is returned, because of an 
        ///error in reading Obix lobby or Obix lobby not supported in controller.</returns>
        private static TSmartValue ReadObixLobby(TEvoxURI a_ServerAddress)
        {
            TSmartValue lobbySV = null;

            if (TConnectionManager.UniqueInstance.LinkInitialized)
            {
                try
                {
                    // The lobby is read from the fixed relative path "/lobby/" under the
                    // controller address, as contract "obix:Lobby".
                    lobbySV = TConnectionManager.UniqueInstance.ReadSmartValueFromController("obix:Lobby", a_ServerAddress, "/lobby/");
                }
                catch (SmartValueReadException e)
                {
                    Console.WriteLine(e.Message);

                    // If an error happened -> lobbySV = null
                    lobbySV = null;
                }
            }

            return lobbySV;
        }

        ///<summary>Gets the lobby of type obix/evox.
        ///<b>Not supported from VAS version 3.1 and above. VAS sends only Obix Lobby from above version</b>
        ///</summary>
        ///<param name="a_LobbySV">Smart value which had lobby contents.</param>
        ///<returns>Smart value of a lobby type Obix/ Evox</returns>
        public static TObixLobby getLobby(TSmartValue a_LobbySV)
        {
            // This always wraps the value as a TEvoxLobby, whatever contract the smart value
            // carries.
            return new TEvoxLobby(a_LobbySV);
        }
    }
}
