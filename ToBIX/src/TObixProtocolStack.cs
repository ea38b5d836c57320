/*
 * Carries reads, writes, operations, composite command lists and file transfers to oBIX devices as
 * HTTP requests, with each device's lobby cached in the TObixLobbyManager singleton as state
 * shared by every call. Initialize must run first because it builds the request factory, then
 * AddDevice fetches and caches a lobby, and SetNetworkCredentials can attach a user and password
 * to it. Each request method looks up the lobby to pick the binary or XML body encoding, the
 * credentials and whether the batch endpoint is used. An exchange takes a request from the
 * factory, encodes the body through TObixServices, gets the response, decodes it by the response's
 * content type, reads any text left over and hands the request back to the factory. A WebException
 * becomes TimeoutError or CommunicationError, and a null request from the factory becomes
 * ConnectionError.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

using TOPBase;
using TOPBase.TLogMgr;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TPluginInterface;
using TOPKernel;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder;
using BrilaLio;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    /// <summary>
    /// Contains the implementation of the oBIX Protocol Stack.
    /// </summary>
    public class TObixProtocolStack
    {
        /// <summary>
        /// Milliseconds that WriteFile sleeps between announcing an upload to the file service and
        /// sending the file bytes. It is 5000 until the MillisecondDelay setter changes it, and a
        /// value of zero or below skips the pause.
        /// </summary>
        private int m_MillisecondDelay = 5000;

        /// <summary>
        /// Write-only property with no getter, so callers can replace the delay but never read it
        /// back. The new value applies from the next WriteFile call.
        /// </summary>
        public int MillisecondDelay
        {
            set { m_MillisecondDelay = value; }
        }

        /// <summary>
        /// Creates every HttpWebRequest this class sends and takes each one back through
        /// DisposeWebRequest. It stays null until Initialize runs, so any request method called
        /// before Initialize fails with a NullReferenceException.
        /// </summary>
        private TWebRequestFactory m_webRequestFactory;
        /// <summary>
        /// When true, AddDevice records the lobby as non-binary even if the device answered in the
        /// binary encoding. Later requests on that lobby then send text/xml bodies. Responses are
        /// still decoded by their own content type.
        /// </summary>
        private bool m_fTurnOffBinaryEvox;

        /// <summary>
        /// Picks the encoder that DoBatchOperarion calls on the batch request stream. Read maps to
        /// EncodeBatchReadRequest and Write to EncodeBatchWriteRequest.
        /// </summary>
        private enum BatchType
        {
            Read = 0,
            Write = 1,
            Operation = 2
        }

        /// <summary>
        /// Chooses the last segment of the file-service URI in GetFileServiceInfo: Send appends
        /// "send" and Receive appends "receive". ReadFile asks for Send and WriteFile asks for
        /// Receive.
        /// </summary>
        private enum FileServiceType
        {
            Send = 0,
            Receive = 1
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TObixProtocolStack()
        {
        }

        /// <summary>
        /// Initializes the stack.
        /// </summary>
        /// <param name="a_ConfigParam">The configuration parameters extracted from 
        /// ConfigurationManager.</param>
        /// <exception cref="ArgumentNullException">If the configuration object is null.</exception>
        /// <returns>TStatus.</returns>
        public TStatus Initialize(IComponentParameters a_ConfigParam)
        {
            // Null is rejected before any key is read, so a failed Initialize leaves the factory
            // null.
            if (a_ConfigParam == null)
                throw (new ArgumentNullException("a_ConfigParam"));

            // Read from the "TimeoutMilliseconds" key and passed unchanged to the factory, which
            // applies it to the requests it creates.
            int milliseconds = a_ConfigParam.GetAsInt("TimeoutMilliseconds");
            m_fTurnOffBinaryEvox = a_ConfigParam.GetAsBoolean("TurnOffBinaryEvox");

            // Passed to the factory as its third argument together with the Multiple factory type.
            bool fSerializeRequests = a_ConfigParam.GetAsBoolean("SerializeRequests");

            // Building the factory here is what lets the request methods run. A second Initialize
            // call replaces the field with a new factory.
            m_webRequestFactory = new TWebRequestFactory(TWebRequestFactory.FactoryType.Multiple, 
                milliseconds, fSerializeRequests);

            // Returns Good on every path that gets this far. How a missing or malformed key
            // behaves is left to GetAsInt and GetAsBoolean.
            return (TStatus.Good);
        }
        
        /// <summary>
        /// Reads the values of the given smart data from the target device.
        /// </summary>
        /// <param name="a_SmartData">Smart data whose values are read.</param>
        /// <exception cref="ArgumentNullException">If the input smart data object is null.</exception>
        /// <returns>TStatus.</returns>
        public TStatus Read(TSmartData a_SmartData)
        {
            if (a_SmartData == null)
            {
                throw (new ArgumentNullException("a_SmartData"));
            }

            TStatus ret = TStatus.Error;
            // The lookup first tries the instance URI as given, then the part before "/evox/".
            // With a null lobby, data with several properties goes down the per-key path.
            TObixLobby lobby = FindLobbyForUri(a_SmartData.InstanceURI.Identifier);

            // With exactly one property there is one plain GET, whatever the lobby's batch
            // support, because one batch POST would bring no saving.
            if (a_SmartData.PropertyCount == 1)
            {
                string szAbsolute = a_SmartData.InstanceURI.Identifier.AbsoluteUri;
                // The enumerator is moved once to take the first key. With PropertyCount equal to
                // 1 this is the only key.
                IEnumerator<string> enumKeys = a_SmartData.ConstituantSmartValueKeys.GetEnumerator();
                enumKeys.MoveNext();
                string refKey = enumKeys.Current;
                TSmartValue svToRead = a_SmartData.GetSmartValue(refKey);
                TSmartValue preReadsv = svToRead;
                // TOPBase.URI.Add appends the key to the instance URI, so each property is read as
                // its own resource.
                string szAbsoluteUri = TOPBase.URI.Add(szAbsolute, refKey);
                Uri uri = new Uri(szAbsoluteUri);
                // ReadSingle can replace svToRead through the ref parameter with the value it
                // decoded, which is why the earlier reference is kept in preReadsv.
                ret = ReadSingle(uri, ref svToRead);

                if (ret == TStatus.Good)
                {
                    if (svToRead != null)
                    {
                        // The value is stored back only when the decoder handed back a different
                        // value from the one passed in. A value updated in place needs no
                        // SetSmartValue.
                        if (svToRead != preReadsv)
                        {
                            a_SmartData.SetSmartValue(refKey, svToRead);
                        }
                    }
                }
            }
            else if (lobby == null || lobby.IsBatchSupported == false)
            {
                // One GET per key. ret is overwritten on every pass and a failing key does not
                // stop the loop, so the status returned is that of the last key read.
                string szAbsolute = a_SmartData.InstanceURI.Identifier.AbsoluteUri;
                foreach (string refKey in a_SmartData.ConstituantSmartValueKeys)
                {
                    TSmartValue svToRead = a_SmartData.GetSmartValue(refKey);
                    TSmartValue preReadsv = svToRead;
                    string szAbsoluteUri = TOPBase.URI.Add(szAbsolute, refKey);
                    Uri uri = new Uri(szAbsoluteUri);
                    ret = ReadSingle(uri, ref svToRead);

                    if (ret == TStatus.Good)
                    {
                        if (svToRead != null)
                        {
                            if (svToRead != preReadsv)
                            {
                                a_SmartData.SetSmartValue(refKey, svToRead);
                            }
                        }
                    }
                }
            }
            else
            {
                // With zero properties there is nothing to send, so Good is returned without a
                // request.
                if (a_SmartData.PropertyCount > 0)
                {
                    // One POST to the lobby's batch endpoint carries all properties. a_noEcho is
                    // false because it only matters for writes.
                    ret = DoBatchOperarion(a_SmartData, lobby, BatchType.Read, false);
                }
                else
                {
                    ret = TStatus.Good; // nothing to do
                }
            }

            return (ret);
        }

        /// <summary>
        /// Writes the values of the given smart data to the target device.
        /// </summary>
        /// <param name="a_SmartData">Smart data whose values are written.</param>
        /// <param name="a_NoEcho">If true, the device is asked not to echo the written values.</param>
        /// <exception cref="ArgumentNullException">If the input smart data object is null.</exception>
        /// <returns>TStatus.</returns>
        public TStatus Write(TSmartData a_SmartData, bool a_NoEcho)
        {
            // Stays Error when the single property holds a null value, because nothing is sent in
            // that case.
            TStatus ret = TStatus.Error;

            if (a_SmartData == null)
            {
                throw (new ArgumentNullException("a_SmartData"));
            }

            // The lobby is looked up before the branch because WriteSingle needs it for the
            // encoding and the credentials, even on the single-property path.
            TObixLobby lobby = FindLobbyForUri(a_SmartData.InstanceURI.Identifier);

            if (a_SmartData.PropertyCount == 1)
            {
                string szAbsolute = a_SmartData.InstanceURI.Identifier.AbsoluteUri;
                IEnumerator<string> enumKeys = a_SmartData.ConstituantSmartValueKeys.GetEnumerator();
                enumKeys.MoveNext();
                string refKey = enumKeys.Current;

                TSmartValue svToWrite = a_SmartData.GetSmartValue(refKey);
                string szAbsoluteUri = TOPBase.URI.Add(szAbsolute, refKey);
                Uri uri = new Uri(szAbsoluteUri);
                // A null value is skipped without a request. In the single-property case this
                // returns Error.
                if (svToWrite != null)
                {
                    TSmartValue svAlreadyWritten = svToWrite;
                    // WriteSingle may hand back, through ref, the value the device echoed in its
                    // response.
                    ret = WriteSingle(uri, ref svToWrite, lobby, a_NoEcho);
                    if (ret == TStatus.Good)
                    {
                        // Storing the echoed value keeps the smart data in step with what the
                        // device reports after the PUT.
                        if ( svToWrite != svAlreadyWritten)
                            a_SmartData.SetSmartValue(refKey, svToWrite);
                    }
                }
            }
            else if (lobby == null || lobby.IsBatchSupported == false)
            {
                // Same per-key pattern as Read. Null values are skipped and ret keeps the status
                // of the last key actually written, so it stays Error if every value is null.
                string szAbsolute = a_SmartData.InstanceURI.Identifier.AbsoluteUri;

                foreach (string refKey in a_SmartData.ConstituantSmartValueKeys)
                {
                    TSmartValue svToWrite = a_SmartData.GetSmartValue(refKey);

                    if (svToWrite != null)
                    {
                        TSmartValue svAlreadyWritten = svToWrite;
                        string szAbsoluteUri = TOPBase.URI.Add(szAbsolute, refKey);

                        Uri uri = new Uri(szAbsoluteUri);
                        ret = WriteSingle(uri, ref svToWrite, lobby, a_NoEcho);
                        if (ret == TStatus.Good)
                        {
                            if ( svToWrite != svAlreadyWritten)
                                a_SmartData.SetSmartValue(refKey, svToWrite);
                        }
                    }
                }
            }
            else
            {
                if (a_SmartData.PropertyCount > 0)
                {
                    // a_NoEcho goes to the batch write encoder, so the no-echo request covers the
                    // whole batch.
                    ret = DoBatchOperarion(a_SmartData, lobby, BatchType.Write, a_NoEcho);
                }
                else
                {
                    ret = TStatus.Good; // nothing to do
                }
            }

            return (ret);
        }

        /// <summary>
        /// Reads a single value from the target device specified
        /// by the given Uri.
        /// </summary>
        /// <param name="a_Uri">Target Uri.</param>
        /// <param name="a_svToRead">Smart value that receives the read value.</param>
        /// <returns>Status.</returns>
        private TStatus ReadSingle(Uri a_Uri,
            ref TSmartValue a_svToRead)
        {
            // Returned as is only when an exception other than WebException escapes, since every
            // other path assigns a status.
            TStatus retStatus = TStatus.Error;
            // A null request from the factory means no request could be created, and the method
            // then returns ConnectionError.
            HttpWebRequest request = m_webRequestFactory.CreateWebRequest(a_Uri);

            TObixLobby lobby = FindLobbyForUri(a_Uri);
            // With no lobby the binary encoding is requested anyway. The encoding is finally
            // decided by the response content type, not by this header. A null request from the
            // factory skips this and gives ConnectionError below.
            if (request != null && (lobby == null || lobby.IsBinary == true))
            {
                request.Accept = "application/x-evox-binary";
            }

            if (request != null)
            {
                try
                {
                    // Credentials are attached only when the lobby holds them. PreAuthenticate
                    // lets HttpWebRequest send them up front rather than waiting for a challenge.
                    if (lobby != null && lobby.HasCredentials == true)
                    {
                        request.Credentials = new NetworkCredential(lobby.UserId, lobby.Password);
                        request.PreAuthenticate = true;
                    }

                    // Good is set before GetResponse so that a WebException thrown there is what
                    // turns it into TimeoutError or CommunicationError.
                    retStatus = TStatus.Good;
                    // HttpWebRequest.GetResponse throws WebException for transport failures and
                    // for error HTTP statuses alike, so both land in the catch below.
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    Stream responseStream = response.GetResponseStream();
                    // CanRead is captured before decoding so that a change afterwards shows the
                    // decoder closed the stream, which is logged below.
                    bool isResponseStreamReadable = responseStream.CanRead;

                    // The encoding used to decode is taken from the response, not from the lobby's
                    // IsBinary flag.
                    bool isBinary = TObixServices.IsBinaryEvox(response);
                    // The decoded value is written into a_svToRead through ref, and Read compares
                    // it with the original to decide on SetSmartValue.
                    retStatus = TObixServices.DecodeReadRequest(responseStream, ref a_svToRead, isBinary);
                    try
                    {
                        // read the rest of bytes 
                        if (isBinary == false)
                        {
                            // Only text responses are drained. Every byte left after decoding is
                            // read until end of stream, and just one log line is written at the
                            // first extra byte, however many follow.
                            bool bFoundSomething = false;

                            if (responseStream.CanRead != isResponseStreamReadable)
                            {
                                TLogManager.UniqueInstance.WriteToSystemLog("Stream closed after parsing in ReadSingle");
                            }

                            while (responseStream.ReadByte() != -1)
                            {
                                if (bFoundSomething == false)
                                {
                                    bFoundSomething = true;
                                    TLogManager.UniqueInstance.WriteToSystemLog("Found an extra char in ReadSingle response");
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(e);
                    }
                    finally
                    {
                        // Closing in finally releases the response stream even when draining
                        // throws. Drain exceptions are only logged and do not change retStatus.
                        responseStream.Close();
                    }

                    // A failed decode keeps the decoder's status and logs it together with the
                    // URI.
                    if (retStatus != TStatus.Good)
                    {
                        string szLog = String.Format("{0} Error occurred while decoding read response for URI {1}.",
                                                        retStatus.ToString(),
                                                        a_Uri);
                        TLogManager.UniqueInstance.WriteToSystemLog(szLog);
                    }
                }
                catch (WebException e)
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(e);
                    // A timeout becomes TimeoutError and any other web failure becomes
                    // CommunicationError.
                    retStatus = CreateReturnStatus(e);

                    string szLog = String.Format("{0} Error occurred while reading uri {1}.",
                                                    e.Message,
                                                    a_Uri);
                    TLogManager.UniqueInstance.WriteToSystemLog(szLog);
                }
                // The request is handed back to the factory after both a normal response and a
                // WebException.
                m_webRequestFactory.DisposeWebRequest(ref request);
            }
            else
            {
                retStatus = TStatus.ConnectionError;
            }

            return retStatus;
        }

        /// <summary>
        /// Writes a single value to the target device specified
        /// by the given Uri.
        /// </summary>
        /// <param name="a_Uri">Target Uri.</param>
        /// <param name="a_svToWrite">Smart value to be written.</param>
        /// <param name="a_Lobby">Lobby of the target device.</param>
        /// <param name="a_noEcho">If true, the device is asked not to echo the written value.</param>
        /// <returns>Status.</returns>
        private TStatus WriteSingle(Uri a_Uri,
            ref TSmartValue a_svToWrite, TObixLobby a_Lobby,
            bool a_noEcho)
        {
            TStatus retStatus;
            // UnknownError stays only if an exception other than WebException escapes.
            retStatus = TStatus.UnknownError;

            if (a_noEcho)
            {
                a_Uri = GetNoEchoUri(a_Uri);
            }

            HttpWebRequest request = m_webRequestFactory.CreateWebRequest(a_Uri);
            if (request != null)
            {
                try
                {
                    // Without a lobby the body is text/xml and no credentials are sent.
                    bool isBinary = false;
                    if (a_Lobby != null)
                    {
                        isBinary = a_Lobby.IsBinary;
                        if (a_Lobby.HasCredentials == true)
                        {
                            request.Credentials = new NetworkCredential(a_Lobby.UserId, a_Lobby.Password);
                            request.PreAuthenticate = true;
                        }
                    }

                    retStatus = TStatus.Good;
                    // A write is an HTTP PUT to the point's own URI, unlike the batch and
                    // operation paths, which POST.
                    request.Method = "PUT";
                    // Binary lobbies set both Content-Type and Accept to the binary encoding. Text
                    // lobbies set only Content-Type.
                    if (isBinary == true)
                    {
                        request.ContentType = "application/x-evox-binary";
                        request.Accept = "application/x-evox-binary";
                    }
                    else
                    {
                        request.ContentType = "text/xml";
                    }
                    // Opening the request stream makes the connection. The body must be fully
                    // written and the stream closed before GetResponse is called.
                    Stream writer = request.GetRequestStream();
                    retStatus = TObixServices.EncodeWriteRequest(writer, a_svToWrite, isBinary);
                    writer.Close();

                    // The response is requested only after successful encoding. Otherwise the
                    // encoder's status is returned and no response is read.
                    if (retStatus == TStatus.Good)
                    {
                        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                        Stream responseStream = response.GetResponseStream();
                        bool isResponseStreamReadable = responseStream.CanRead;

                        isBinary = TObixServices.IsBinaryEvox(response);
                        // a_noEcho is passed on to the decoder. A value decoded from the response
                        // replaces a_svToWrite through ref.
                        retStatus = TObixServices.DecodeWriteRequest(responseStream, ref a_svToWrite, a_noEcho, isBinary);

                        try
                        {
                            // read the rest of bytes 
                            if (isBinary == false)
                            {
                                if (responseStream.CanRead != isResponseStreamReadable)
                                {
                                    TLogManager.UniqueInstance.WriteToSystemLog("Stream closed after parsing in WriteSingle"); 
                                }

                                bool bFoundSomething = false;
                                while (responseStream.ReadByte() != -1)
                                {
                                    if (bFoundSomething == false)
                                    {
                                        bFoundSomething = true;
                                        TLogManager.UniqueInstance.WriteToSystemLog("Found an extra char in WriteSingle response");
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            TLogManager.UniqueInstance.WriteToSystemLog(e);
                        }
                        finally
                        {
                            responseStream.Close();
                        }

                        if (retStatus != TStatus.Good)
                        {
                            string szLog = String.Format("{0} Error occurred while decoding write response for URI {1}",
                                                            retStatus.ToString(), 
                                                            a_Uri);
                            TLogManager.UniqueInstance.WriteToSystemLog(szLog);
                        }
                    }
                }
                catch (WebException e)
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(e);

                    // The WebException maps to TimeoutError or CommunicationError, so callers can
                    // tell a timeout apart from other failures.
                    retStatus = CreateReturnStatus(e);

                    string szLog = String.Format("{0} Error occurred while wirting to uri {1}",
                                                    e.Message,
                                                    a_Uri);
                    TLogManager.UniqueInstance.WriteToSystemLog(szLog);
                }

                m_webRequestFactory.DisposeWebRequest(ref request);
            }
            else
            {
                retStatus = TStatus.ConnectionError;
            }

            return retStatus;
        }

        /// <summary>
        /// Invokes an oBIX operation at a_Uri by POSTing a_SVIn, and returns the decoded result
        /// through a_OutSV. Only a null URI throws.
        /// </summary>
        public TStatus Operation(Uri a_Uri, TSmartValue a_SVIn, ref TSmartValue a_OutSV)
        {
            if (a_Uri == null)
            {
                throw (new ArgumentNullException("a_Uri"));
            }

            // A null input is replaced with a value of type obix:Nil, so the device still receives
            // a body.
            if (a_SVIn == null)
            {
                try
                {
                    a_SVIn = TSmartValueFactory.CreateSmartValue("obix:Nil");
                }
                catch (Exception exc)
                {
                    // If obix:Nil cannot be created, the input stays null and DoOperation sends
                    // the POST with an empty body and no Content-Type.
                    a_SVIn = null;
                    TLogManager.UniqueInstance.WriteToSystemLog("Failed to create input smart value - obix:Nil for the operation " + a_Uri.AbsolutePath);
                    TLogManager.UniqueInstance.WriteToSystemLog(exc);
                }
            }

            // The lobby may be null. DoOperation then sends text with no credentials.
            TObixLobby lobby = FindLobbyForUri(a_Uri);

            return DoOperation(a_Uri, a_SVIn, ref a_OutSV, lobby);
        }

        /// <summary>
        /// Runs one command of a composite list as its own HTTP exchange and writes the result back
        /// into the command's parameter object. Every exception is caught, so the caller only ever
        /// sees a status.
        /// </summary>
        private TStatus ExecuteSingleRequest(Uri a_Uri, CompositeCommandParam a_CompositeCommandParam, TObixLobby a_Lobby)
        {
            TStatus status = TStatus.Good;
            try
            {
                // The command's relative URI is appended to the composite base URI, giving each
                // command its own target.
                Uri uri = new Uri(TOPBase.URI.Add(a_Uri.AbsoluteUri, a_CompositeCommandParam.RelativeURI));

                TCommand.CommandType cmdType = a_CompositeCommandParam.CommandType;
                switch (cmdType)
                {
                    case TCommand.CommandType.Read:
                        // The read result comes back through InputSV, so after a read that
                        // property holds the value from the device.
                        TSmartValue svIn1 = a_CompositeCommandParam.InputSV;
                        status = ReadSingle(uri, ref svIn1);
                        a_CompositeCommandParam.InputSV = svIn1;
                        break;

                    case TCommand.CommandType.Write:
                        TSmartValue svIn2 = a_CompositeCommandParam.InputSV;
                        // Composite writes always ask for the echo. WriteSingle's a_noEcho is
                        // fixed to false here.
                        status = WriteSingle(uri, ref svIn2, a_Lobby, false);
                        a_CompositeCommandParam.InputSV = svIn2;
                        break;

                    case TCommand.CommandType.Operation:
                        TSmartValue svIn3 = a_CompositeCommandParam.InputSV;
                        TSmartValue svOut3 = a_CompositeCommandParam.OutputSV;
                        // The operation result is stored in OutputSV, while InputSV keeps the
                        // argument that was sent.
                        status = this.DoOperation(uri, svIn3, ref svOut3, a_Lobby);
                        a_CompositeCommandParam.OutputSV = svOut3;
                        break;
                }
            }
            catch (Exception exc)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(exc);
                // Any exception becomes Error, which makes CompositeOperation's sequential loop
                // stop at this command.
                status = TStatus.Error;
            }
            return status;
        }

        /// <summary>
        /// Runs a list of read, write and operation commands against a_Uri, as one batch POST when
        /// the lobby supports it, or one request per command otherwise.
        /// </summary>
        public TStatus CompositeOperation(Uri a_Uri, IList<CompositeCommandParam> a_CompositeCommands)
        {
            TStatus status = TStatus.Good;

            if (a_Uri == null)
            {
                throw (new ArgumentNullException("a_Uri"));
            }

            if (a_CompositeCommands == null)
            {
                throw new ArgumentNullException("a_CompositeCommands");
            }

            TObixLobby lobby = FindLobbyForUri(a_Uri);

            // Commands run one by one when there is no lobby, when the lobby has no batch support,
            // or when there is exactly one command.
            if ( lobby == null || lobby.IsBatchSupported == false || a_CompositeCommands.Count == 1 )
            {
                foreach (CompositeCommandParam cmdParam in a_CompositeCommands)
                {
                    // The loop stops at the first status that is not Good. Example: with three
                    // commands and a failing second one, the third never runs and the second's
                    // status is returned.
                    status = ExecuteSingleRequest(a_Uri, cmdParam, lobby);
                    if (!TStatus.Good.Equals(status))
                    {
                        break;
                    }
                }
            }
            else if (a_CompositeCommands.Count > 1)
            {
                // Two or more commands on a lobby with batch support go out in one POST.
                status = DoCompositeBatch(a_CompositeCommands, lobby);
            }
            else
            {
                // Reached only with an empty list on a lobby with batch support. Nothing is sent
                // and Good is returned.
                status = (TStatus.Good); // nothing to do
            }

            return status;
        }

        private TStatus DoCompositeBatch(IList<CompositeCommandParam> a_CompositeCommands, TObixLobby a_Lobby)
        {
            TStatus status = TStatus.UnknownError;
            // The batch endpoint is the lobby URI joined with the lobby's BatchHref. Every
            // composite batch is POSTed there, whatever the commands' own URIs.
            string szAbsolute = TOPBase.URI.Add(a_Lobby.LobbyAbsolute, a_Lobby.BatchHref);
            HttpWebRequest request = m_webRequestFactory.CreateWebRequest(new Uri(szAbsolute));
            if (request != null)
            {
                try
                {
                    bool isBinary = false;
                    if (a_Lobby != null)
                    {
                        isBinary = a_Lobby.IsBinary;
                        if (a_Lobby.HasCredentials == true)
                        {
                            request.Credentials = new NetworkCredential(a_Lobby.UserId, a_Lobby.Password);
                            request.PreAuthenticate = true;
                        }
                    }

                    // Good is set here so that a WebException from GetRequestStream or GetResponse
                    // is what replaces it.
                    status = TStatus.Good;
                    request.Method = "POST";
                    if (isBinary == true)
                    {
                        request.ContentType = "application/x-evox-binary";
                        request.Accept = "application/x-evox-binary";
                    }
                    else
                    {
                        request.ContentType = "text/xml";
                    }
                    Stream requestStream = request.GetRequestStream();

                    // The encoder creates this batch header parser and returns it through ref. The
                    // decoder needs the same object to match response entries to commands, so
                    // encoding must come first.
                    TObixBatchEncoderDecoder ms_BatchHeaderParser = null;

                    try
                    {
                        // An exception while encoding is caught here. Because the request stream
                        // is still closed in finally, it does not escape past the request
                        // disposal.
                        status = TObixServices.EncodeCompositeBatchRequest(requestStream, a_CompositeCommands,
                            a_Lobby.LobbyServerRoot,
                            ref ms_BatchHeaderParser, isBinary);
                    }
                    catch (Exception e)
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(e);
                        status = TStatus.Error;
                    }
                    finally
                    {
                        requestStream.Close();
                    }

                    // Without a successful encode no response is requested and the encode status
                    // is returned.
                    if (status.Equals(TStatus.Good))
                    {
                        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                        Stream responseStream = response.GetResponseStream();
                        bool isResponseStreamReadable = responseStream.CanRead;

                        isBinary = TObixServices.IsBinaryEvox(response);

                        try
                        {
                            // The decoder writes results back into the CompositeCommandParam
                            // objects the caller passed in, using the parser produced by encoding.
                            status = TObixServices.DecodeCompositeBatchRequest(responseStream, a_CompositeCommands, a_Lobby.LobbyServerRoot,
                                        ref ms_BatchHeaderParser, isBinary);

                            // Draining happens only after a good decode. Decode exceptions are
                            // logged and turn the status into Error.
                            if (status.Equals(TStatus.Good))
                            {
                                // read the rest of bytes 
                                if (isBinary == false)
                                {
                                    if (responseStream.CanRead != isResponseStreamReadable)
                                    {
                                        TLogManager.UniqueInstance.WriteToSystemLog("Stream closed after parsing in Batch");
                                    }

                                    bool bFoundSomething = false;
                                    while (responseStream.ReadByte() != -1)
                                    {
                                        if (bFoundSomething == false)
                                        {
                                            bFoundSomething = true;
                                            TLogManager.UniqueInstance.WriteToSystemLog("Found an extra char in Batch response");
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            TLogManager.UniqueInstance.WriteToSystemLog(e);
                            status = TStatus.Error;
                        }
                        finally
                        {
                            responseStream.Close();
                        }
                    }
                }
                catch (WebException e)
                {

                    TLogManager.UniqueInstance.WriteToSystemLog(e);

                    // Unlike the per-command path, a network failure here fails the whole batch
                    // with one status.
                    status = CreateReturnStatus(e);

                    string szLog = String.Format("{0} Error occurred while performing composite batch operation",
                                                    e.Message);
                    TLogManager.UniqueInstance.WriteToSystemLog(szLog);
                }

                m_webRequestFactory.DisposeWebRequest(ref request);
            }
            else
            {
                status = TStatus.ConnectionError;
            }

            return status;
        }

        /// <summary>
        /// Sends all properties of a_smartData to the lobby's batch endpoint in one POST and
        /// decodes the results back into the same smart data. Callers pass a lobby that is not
        /// null.
        /// </summary>
        private TStatus DoBatchOperarion(TSmartData a_smartData, TObixLobby a_Lobby, BatchType a_batchType, bool a_noEcho)
        {
            TStatus status = TStatus.UnknownError;
            String szAbsolute = TOPBase.URI.Add(a_Lobby.LobbyAbsolute, a_Lobby.BatchHref);
            HttpWebRequest request = m_webRequestFactory.CreateWebRequest(new Uri(szAbsolute));
            if (request != null)
            {
                try
                {
                    bool isBinary = false;
                    if (a_Lobby != null)
                    {
                        isBinary = a_Lobby.IsBinary;
                        if (a_Lobby.HasCredentials == true)
                        {
                            request.Credentials = new NetworkCredential(a_Lobby.UserId, a_Lobby.Password);
                            request.PreAuthenticate = true;
                        }
                    }

                    // Good is set before encoding so that the encoder's status, or a WebException,
                    // decides the outcome.
                    status = TStatus.Good;
                    request.Method = "POST";
                    if (isBinary == true)
                    {
                        request.ContentType = "application/x-evox-binary";
                        request.Accept = "application/x-evox-binary";
                    }
                    else
                    {
                        request.ContentType = "text/xml";
                    }
                    Stream requestStream = request.GetRequestStream();

                    // The encoder fills this parser through ref and DecodeBatchRequest reads it,
                    // so the encode call must precede the decode call.
                    TObixBatchEncoderDecoder m_BatchHeaderParser = null;

                    if (BatchType.Read == a_batchType)
                    {
                        status = TObixServices.EncodeBatchReadRequest(requestStream, a_smartData, 
                                    a_Lobby.LobbyServerRoot, 
                                    ref m_BatchHeaderParser, isBinary);
                    }
                    else if (BatchType.Write == a_batchType)
                    {
                        // The no-echo flag goes to the encoder here, not into the URI as in
                        // WriteSingle.
                        status = TObixServices.EncodeBatchWriteRequest(requestStream, a_smartData,
                                    a_Lobby.LobbyServerRoot,
                                    ref m_BatchHeaderParser, a_noEcho, isBinary);
                    }
                    // The request stream must be closed before GetResponse so that the body is
                    // complete.
                    requestStream.Close();

                    if (status == TStatus.Good)
                    {
                        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                        Stream responseStream = response.GetResponseStream();
                        bool isResponseStreamReadable = responseStream.CanRead;

                        isBinary = TObixServices.IsBinaryEvox(response);
                        // Decoded values are written into a_smartData, which covers both read
                        // results and echoed write values.
                        status = TObixServices.DecodeBatchRequest(responseStream, a_smartData, 
                                    a_Lobby.LobbyServerRoot,
                                    ref m_BatchHeaderParser, isBinary);
                        try
                        {
                            // read the rest of bytes 
                            if (isBinary == false)
                            {
                                if (responseStream.CanRead != isResponseStreamReadable)
                                {
                                    TLogManager.UniqueInstance.WriteToSystemLog("Stream closed after parsing in Batch"); 
                                }

                                bool bFoundSomething = false;
                                while (responseStream.ReadByte() != -1)
                                {
                                    if (bFoundSomething == false)
                                    {
                                        bFoundSomething = true;
                                        TLogManager.UniqueInstance.WriteToSystemLog("Found an extra char in Batch response");
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A draining error is only logged. The decode status already computed
                            // is kept.
                            TLogManager.UniqueInstance.WriteToSystemLog(e);
                        }
                        finally
                        {
                            responseStream.Close();
                        }    
                    }
                }
                catch (WebException e)
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(e);

                    status = CreateReturnStatus(e);

                    string szLog = String.Format("{0} Error occurred while performing batch operation",
                                                    e.Message);
                    TLogManager.UniqueInstance.WriteToSystemLog(szLog);
                }

                m_webRequestFactory.DisposeWebRequest(ref request);
            }
            else
            {
                status = TStatus.ConnectionError;
            }

            return status;
        }

        /// <summary>
        /// POSTs an operation argument to a_Uri and decodes the response into a_outSV with the same
        /// decoder that reads use. The lobby supplies the encoding and the credentials.
        /// </summary>
        private TStatus DoOperation(Uri a_Uri, TSmartValue a_SVIn, ref TSmartValue a_outSV, TObixLobby a_Lobby)
        {
            TStatus status = TStatus.UnknownError;
            HttpWebRequest request = m_webRequestFactory.CreateWebRequest(a_Uri);

            if (request != null)
            {
                try
                {
                    bool isBinary = false;
                    if (a_Lobby != null)
                    {
                        isBinary = a_Lobby.IsBinary;
                        if (a_Lobby.HasCredentials == true)
                        {
                            request.Credentials = new NetworkCredential(a_Lobby.UserId, a_Lobby.Password);
                            request.PreAuthenticate = true;
                        }
                    }

                    status = TStatus.Good;
                    request.Method = "POST";
                    // Content-Type and Accept are set only when there is an input value to encode.
                    if (a_SVIn != null)
                    {
                        if (isBinary == true)
                        {
                            request.ContentType = "application/x-evox-binary";
                            request.Accept = "application/x-evox-binary";
                        }
                        else
                        {
                            request.ContentType = "text/xml";
                        }
                    }
                    // The request stream is opened and closed even with no input, so a null
                    // argument sends a POST with an empty body.
                    Stream writer = request.GetRequestStream();
                    if (a_SVIn != null)
                    {
                        // Only this encode call can change status before the response, so a null
                        // input leaves it Good.
                        status = TObixServices.EncodeWriteRequestForPost(writer, a_SVIn, isBinary);
                    }
                    writer.Close();

                    if (status == TStatus.Good)
                    {
                        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                        Stream responseStream = response.GetResponseStream();
                        bool isResponseStreamReadable = responseStream.CanRead;

                        isBinary = TObixServices.IsBinaryEvox(response);
                        // The operation result goes into a_outSV through ref. ReadSingle uses this
                        // same decoder.
                        status = TObixServices.DecodeReadRequest(responseStream, ref a_outSV, isBinary);

                        try
                        {
                            // read the rest of bytes 
                            if (isBinary == false)
                            {
                                if (responseStream.CanRead != isResponseStreamReadable)
                                {
                                    TLogManager.UniqueInstance.WriteToSystemLog("Stream closed after parsing in Operation");
                                }

                                bool bFoundSomething = false;
                                while (responseStream.ReadByte() != -1)
                                {
                                    if (bFoundSomething == false)
                                    {
                                        bFoundSomething = true;
                                        TLogManager.UniqueInstance.WriteToSystemLog("Found an extra char in Operation response");
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            TLogManager.UniqueInstance.WriteToSystemLog(e);
                        }
                        finally
                        {
                            responseStream.Close();
                        }

                        if (status != TStatus.Good)
                        {
                            string szLog = String.Format("{0} Error occurred while decoding operation response for URI {1}",
                                                            status.ToString(), 
                                                            a_Uri);
                            TLogManager.UniqueInstance.WriteToSystemLog(szLog);
                        }
                    }
                }
                catch (WebException e)
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(e);

                    status = CreateReturnStatus(e);

                    string szLog = String.Format("{0} Error occurred while performing operation for uri {1}",
                                                    e.Message,
                                                    a_Uri);
                    TLogManager.UniqueInstance.WriteToSystemLog(szLog);
                }

                m_webRequestFactory.DisposeWebRequest(ref request);
            }
            else
            {
                status = TStatus.ConnectionError;
            }

            return status;
        }

        /// <summary>
        /// Uploads a_DataStream in two steps: first the file service's "receive" operation is
        /// called with the name, size and location, then the bytes are POSTed to the URL it
        /// returns. Without a lobby nothing is sent and Error is returned.
        /// </summary>
        public TStatus WriteFile(Uri a_Uri, string a_FileName, string a_Location, Stream a_DataStream, 
                                 TWriteFileCommand a_WriteFileCmd)
        {
            TStatus retStatus = TStatus.Error;

            if (null == a_DataStream)
            {
                throw (new ArgumentNullException("a_DataStream"));
            }

            // A lobby is required because the file-service URI is built from it.
            TObixLobby lobby = FindLobbyForUri(a_Uri);
            if (lobby != null)
            {
                TSmartValue svRequest = null;
                TSmartValue svResponse = null;
                Uri lobbyUri = null;

                // Gives the operation URI, an empty request value to fill in and a response value
                // for DoOperation to decode into.
                retStatus = GetFileServiceInfo(FileServiceType.Receive, lobby, out lobbyUri, out svRequest, out svResponse);
                if (TStatus.Good == retStatus)
                {
                    svRequest.GetSmartValue("filename").SetValue(a_FileName);
                    // The size is the stream's Length, so the stream must support Length.
                    svRequest.GetSmartValue("size").SetValue(a_DataStream.Length);
                    svRequest.GetSmartValue("location").SetValue(a_Location);

                    // The file-service operation runs through the same POST path as Operation,
                    // with the lobby's credentials and encoding.
                    retStatus = DoOperation(lobbyUri, svRequest, ref svResponse, lobby);
                    if (TStatus.Good == retStatus)
                    {
                        // Reset to Error so that only a successful upload returns Good, even
                        // though the announcement succeeded.
                        retStatus = TStatus.Error;
                        string fileURL = (string)svResponse.GetSmartValue("url").GetValue();

                        if (fileURL != null)
                        {
                            // The returned URL is joined to the lobby's ServerAbsolute, not to the
                            // lobby URI, before the upload.
                            string serverURL = TOPBase.URI.Add(lobby.ServerAbsolute, fileURL);

                            // The pause of m_MillisecondDelay falls between the announcement and
                            // the upload. Example: with the default 5000 the upload starts about
                            // five seconds after the operation returns.
                            if (m_MillisecondDelay > 0)
                            {
                                System.Threading.Thread.Sleep(m_MillisecondDelay);
                            }
                            // SendFileContent rewinds the stream and sends it in full, reporting
                            // progress through a_WriteFileCmd.
                            retStatus = SendFileContent(new Uri(serverURL), a_DataStream, lobby, a_WriteFileCmd);
                        }
                    }
                }
            }
            return retStatus;
        }

        /// <summary>
        /// Downloads a file by calling the file service's "send" operation and then GETting the URL
        /// it returns into a_DataStream.
        /// </summary>
        public TStatus ReadFile(Uri a_Uri, string a_FileName, Stream a_DataStream)
        {
            TStatus retStatus = TStatus.Error;

            if (a_DataStream == null)
            {
                throw (new ArgumentNullException("a_DataStream"));
            }

            TObixLobby lobby = FindLobbyForUri(a_Uri);
            if (lobby != null)
            {
                TSmartValue svRequest = null;
                TSmartValue svResponse = null;
                Uri lobbyUri = null;

                // The request value is built from the lobby's file-service href with "send"
                // appended.
                retStatus = GetFileServiceInfo(FileServiceType.Send, lobby, out lobbyUri, out svRequest, out svResponse);
                if (TStatus.Good == retStatus)
                {
                    svRequest.GetSmartValue("filename").SetValue(a_FileName);
                    // This overload fills only filename and a fixed size of 99999, and sets no
                    // location.
                    svRequest.GetSmartValue("size").SetValue(99999);

                    retStatus = DoOperation(lobbyUri, svRequest, ref svResponse, lobby);
                    if (TStatus.Good == retStatus)
                    {
                        retStatus = TStatus.Error;
                        // The response's Error object is checked before its url. When the device
                        // reports an error, its message is logged and Error is returned.
                        if (svResponse.Error == null)
                        {
                            string fileURL = (string)svResponse.GetSmartValue("url").GetValue();
                            // A null or empty url also leaves the status at Error and makes no
                            // GET.
                            if (!string.IsNullOrEmpty(fileURL))
                            {
                                string serverURL = TOPBase.URI.Add(lobby.ServerAbsolute, fileURL);
                                // The content is written to a_DataStream at its current position.
                                // The stream is not rewound before or after.
                                retStatus = GetFileContent(new Uri(serverURL), a_DataStream);
                            }
                        }
                        else
                        {
                            TLogManager.UniqueInstance.WriteToSystemLog("ReadFile Error =" + svResponse.Error.ErrorMessage);
                        }
                    }
                }
            }
            return retStatus;
        }

        /// <summary>
        /// Same download sequence as the other ReadFile, except that fileType is sent as the
        /// location and the size is 0.
        /// </summary>
        public TStatus ReadFile(Uri a_Uri, string a_FileName, string fileType, Stream a_DataStream)
        {
            TStatus retStatus = TStatus.Error;

            if (null == a_DataStream)
            {
                throw (new ArgumentNullException("a_DataStream"));
            }

            TObixLobby lobby = FindLobbyForUri(a_Uri);
            if (lobby != null)
            {
                TSmartValue svRequest = null;
                TSmartValue svResponse = null;
                Uri lobbyUri = null;

                retStatus = GetFileServiceInfo(FileServiceType.Send, lobby, out lobbyUri, out svRequest, out svResponse);
                if (TStatus.Good == retStatus)
                {
                    svRequest.GetSmartValue("filename").SetValue(a_FileName);
                    svRequest.GetSmartValue("size").SetValue(0);
                    svRequest.GetSmartValue("location").SetValue(fileType);

                    retStatus = DoOperation(lobbyUri, svRequest, ref svResponse, lobby);
                    if (TStatus.Good == retStatus)
                    {
                        retStatus = TStatus.Error;
                        if (svResponse.Error == null)
                        {
                            string fileURL = (string)svResponse.GetSmartValue("url").GetValue();
                            if (!string.IsNullOrEmpty(fileURL))
                            {
                                string serverURL = TOPBase.URI.Add(lobby.ServerAbsolute, fileURL);
                                retStatus = GetFileContent(new Uri(serverURL), a_DataStream);
                            }
                        }
                        else
                        {
                            TLogManager.UniqueInstance.WriteToSystemLog("ReadFile Error =" + svResponse.Error.ErrorMessage);
                        }
                    }
                }
            }
            return retStatus;
        }

        /// <summary>
        /// Associates a userId/password pair to the specified uri.
        /// After calling this method no calls to 'ReadSingle','WriteSingle','Operation'
        /// will not work unelss the device at the specifed uri is added using
        /// the method 'AddDevice' method. 
        /// </summary>
        /// <param name="a_Uri">Device uri.</param>
        /// <param name="a_UserId">UserID for authentication.</param>
        /// <param name="a_Pwd">Password for authentication.</param>
        /// <exception cref="ArgumentNullException">If the input uri object is null.</exception>
        /// <returns>TStatus.</returns>
        public TStatus SetNetworkCredentials(Uri a_Uri, string a_UserId, string a_Pwd)
        {
            if (null == a_Uri)
                throw (new ArgumentNullException("a_Uri"));

            TStatus status = TStatus.Error;
            // The lookup falls back to the part before "/evox/", so a point URI under a registered
            // device also finds that device's lobby.
            TObixLobby lobby = FindLobbyForUri(a_Uri);

            if (lobby != null)
            {
                // The credentials are set on the cached lobby, so every later request that
                // resolves to this lobby sends them.
                lobby.SetCredentials(a_UserId, a_Pwd);
                status = TStatus.Good;
            }

            return (status);
        }

        /// <summary>
        /// Caches the oBIX smart value for Obix Lobby data for the specified uri.
        /// </summary>
        /// <param name="a_Uri">Device uri.</param>
        /// <exception cref="ArgumentNullException">If the input uri object is null.</exception>
        /// <returns>TStatus.</returns>
        public TStatus AddDevice(Uri a_Uri, out TSmartValue a_DeviceSV, out bool a_SupportsBinary)
        {
            if (null == a_Uri)
                throw (new ArgumentNullException("a_Uri"));

            // The out values are cleared first, so a failed fetch returns null and false.
            a_DeviceSV = null;
            a_SupportsBinary = false;

            // The lobby is fetched from the device and cached first, then GetDevice reads the
            // cached entry back under the same absolute URI.
            TStatus status = AddDevice(a_Uri);
            if (TStatus.Good == status)
            {
                status = GetDevice(a_Uri, out a_DeviceSV, out a_SupportsBinary);
            }

            return status;
        }

        /// <summary>
        /// Registers a lobby from a smart value the caller already has, with no network request,
        /// keyed by a_Uri.AbsoluteUri.
        /// </summary>
        public TStatus AddDevice(Uri a_Uri, TSmartValue a_DeviceSV, bool a_SupportsBinary)
        {
            if (null == a_Uri)
                throw (new ArgumentNullException("a_Uri"));

            TStatus status = TStatus.DeviceAlreadyExists;

            try
            {
                if (a_DeviceSV != null)
                {
                    // The lobby is keyed by the absolute URI. Later lookups through
                    // FindLobbyForUri or GetDevice must match this string.
                    TObixLobby lobby = new TObixLobby(a_DeviceSV, a_Uri.AbsoluteUri);
                    lobby.IsBinary = a_SupportsBinary;
                    TObixLobbyManager.UniqueInstance.Set(lobby);
                    status = TStatus.Good;
                }
                else
                {
                    // A null smart value gives Error and nothing is registered.
                    status = TStatus.Error;
                }
            }
            catch (SystemException e)
            {
                // A SystemException from building or storing the lobby is logged with the URI and
                // returns Error.
                TLogManager.UniqueInstance.WriteToSystemLog("Exception in AddDevice for " + a_Uri.AbsoluteUri);
                TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TStatus.Error;
            }
            return status;
        }

        /// <summary>
        /// Registers the lobby of a_FromUri under a_ToUri as well, and removes the old key unless
        /// a_KeepOriginal is true. NoDeviceObject is returned when there is nothing to move.
        /// </summary>
        public TStatus ChangeDeviceId(Uri a_FromUri, Uri a_ToUri, bool a_KeepOriginal)
        {
            if (null == a_FromUri)
                throw (new ArgumentNullException("a_FromUri"));

            if (null == a_ToUri)
                throw (new ArgumentNullException("a_ToUri"));

            TStatus status = TStatus.NoDeviceObject;

            string fromUri = a_FromUri.AbsoluteUri;
            string toUri = a_ToUri.AbsoluteUri;
            if (string.IsNullOrEmpty(fromUri) == false && string.IsNullOrEmpty(toUri) == false)
            {
                TObixLobbyManager lobbyManager = TObixLobbyManager.UniqueInstance;
                // An exact key match is required here. There is no "/evox/" fallback as in
                // FindLobbyForUri.
                if (lobbyManager.HasLobby(fromUri) == true)
                {
                    TObixLobby oldLobby = lobbyManager.Get(fromUri);
                    if (oldLobby != null)
                    {
                        // The new lobby is built only from the old lobby's smart value and the new
                        // key. IsBinary and credentials are not set on it here.
                        TObixLobby newLobby = new TObixLobby(oldLobby.SmartValue, toUri);
                        lobbyManager.Set(toUri, newLobby);
                        if ( a_KeepOriginal == false )
                        {
                            // The old key is removed only after the new one has been set, so the
                            // lobby is always reachable under at least one key.
                            lobbyManager.Remove(fromUri);
                        }
                        status = TStatus.Good;
                    }

                }
            }

            return status;
        }

        /// <summary>
        /// Returns the cached lobby value and binary flag for the exact absolute URI, or
        /// NoDeviceObject when none is cached.
        /// </summary>
        public TStatus GetDevice(Uri a_Uri, out TSmartValue a_DeviceSV, out bool a_SupportsBinary)
        {
            if (null == a_Uri)
                throw (new ArgumentNullException("a_Uri"));

            TStatus status = TStatus.NoDeviceObject;
            a_DeviceSV = null;
            a_SupportsBinary = false;

            TObixLobbyManager lobbyManager = TObixLobbyManager.UniqueInstance;
            string deviceUri = a_Uri.AbsoluteUri;
            if (lobbyManager.HasLobby(deviceUri) == true)
            {
                TObixLobby lobby = lobbyManager.Get(deviceUri);
                if (lobby != null)
                {
                    a_DeviceSV = lobby.SmartValue;
                    a_SupportsBinary = lobby.IsBinary;
                    status = TStatus.Good;
                }

            }

            return status;
        }

        /// <summary>
        /// Caches the oBIX Lobby data for the specified uri.
        /// After calling this method all calls to 'ReadSingle','WriteSingle','Operation'
        /// will not work unelss the method 'SetNetworkCredentials' is called to set 
        /// the credentials before other methods are called.
        /// </summary>
        /// <param name="a_Uri">Device uri.</param>
        /// <exception cref="ArgumentNullException">If the input uri object is null.</exception>
        /// <returns>TStatus.</returns>
        public TStatus AddDevice(Uri a_Uri)
        {
            if (null == a_Uri)
                throw (new ArgumentNullException("a_Uri"));

            // Stays false unless the response is binary and binary has not been turned off in the
            // configuration.
            bool isBinary = false;
            TStatus status = TStatus.Good;

            try
            {
                HttpWebRequest request = m_webRequestFactory.CreateWebRequest(a_Uri);
                TSmartValue deviceSV = null;

                if (request != null)
                {
                    // always ask for the binary encoding when opening the connection
                    request.Accept = "application/x-evox-binary";

                    // response stays null when GetResponse throws, and the status checks below
                    // keep it from being used.
                    HttpWebResponse response = null;
                    try
                    {
                        response = (HttpWebResponse)request.GetResponse();
                    }
                    catch (WebException e)
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(e);
                        status = CreateReturnStatus(e);
                    }
                    // The content type is compared by exact string. Example: a type carrying extra
                    // parameters after the media type does not match, and the lobby is then stored
                    // as non-binary.
                    if (TStatus.Good == status && response.ContentType == "application/x-evox-binary")
                    {
                        // With binary turned off the lobby is recorded as text even though the
                        // device answered in binary.
                        if (m_fTurnOffBinaryEvox == false)
                        {
                            isBinary = true;
                        }
                    }

                    if (TStatus.Good == status)
                    {
                        Stream responseStream = response.GetResponseStream();
                        bool isResponseStreamReadable = responseStream.CanRead;

                        // The lobby is decoded by the response's own content type, whatever
                        // m_fTurnOffBinaryEvox says.
                        bool isResponseBinary = TObixServices.IsBinaryEvox(response);
                        deviceSV = TObixServices.DecodeLobby(responseStream, isResponseBinary);
                        try
                        {
                            // read the rest of bytes 
                            if (isResponseBinary == false)
                            {
                                if ( responseStream.CanRead != isResponseStreamReadable)
                                {
                                    TLogManager.UniqueInstance.WriteToSystemLog("Stream closed after parsing in ReadSingle");
                                }

                                bool bFoundSomething = false;
                                while (responseStream.ReadByte() != -1)
                                {
                                    if (bFoundSomething == false)
                                    {
                                        bFoundSomething = true;
                                        TLogManager.UniqueInstance.WriteToSystemLog("Found an extra char in AddDevice response");
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            TLogManager.UniqueInstance.WriteToSystemLog(e);
                        }
                        finally
                        {
                            responseStream.Close();
                        }
                    }
                }
                else
                {
                    status = TStatus.ConnectionError;
                }

                // A lobby is cached only when one was decoded, keyed by the absolute URI and
                // carrying the binary flag chosen above.
                if ( deviceSV != null )
                {
                    TObixLobby lobby = new TObixLobby(deviceSV, a_Uri.AbsoluteUri);
                    lobby.IsBinary = isBinary;
                    TObixLobbyManager.UniqueInstance.Set(lobby);
                }
                else
                {
                    // Whenever no lobby value was decoded, including after a failed request or a
                    // null request, the status returned is Error, replacing TimeoutError,
                    // CommunicationError or ConnectionError.
                    status = TStatus.Error;
                }
            }
            catch (SystemException e)
            {
                // A SystemException anywhere in the fetch is logged with the URI and returns
                // Error.
                TLogManager.UniqueInstance.WriteToSystemLog("Exception in AddDevice for " + a_Uri.AbsoluteUri);
                TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TStatus.Error;
            }
            return status;
        }

        /// <summary>
        /// POSTs the whole of a_dataStream as application/octet-stream to a_uri, with a timeout
        /// that grows with the stream length, and reports progress after each chunk.
        /// </summary>
        private TStatus SendFileContent(Uri a_uri, Stream a_dataStream, TObixLobby a_Lobby,
                TWriteFileCommand a_WriteFileCmd)
        {
          // Base timeout in milliseconds, used for streams of 512000 bytes or less.
          int timeout = 480000;

          TStatus status = TStatus.Error;
          HttpWebRequest request = m_webRequestFactory.CreateWebRequest(a_uri);

          if (request != null)
          {
            try
            {
              if (a_Lobby != null)
              {
                if (a_Lobby.HasCredentials == true)
                {
                  request.Credentials = new NetworkCredential(a_Lobby.UserId, a_Lobby.Password);
                  request.PreAuthenticate = true;
                }
              }
              
              // Good is set first, so only an exception from here on changes the outcome.
              status = TStatus.Good;
              request.Method = "POST";
              request.ContentType = "application/octet-stream";
              // ContentLength comes from the stream's Length, so the stream must report its length
              // and must deliver exactly that many bytes.
              request.ContentLength = a_dataStream.Length;

              // The thresholds are strict: a length equal to a threshold falls into the next lower
              // band. Example: a 2000000-byte stream passes 1048576 but not 26214400 and gets
              // 2400000 ms. Exactly 512000 bytes keeps 480000 ms.
              if ( a_dataStream.Length > 52428800 )
              {
                  timeout = 9600000;
              }
              else if ( a_dataStream.Length > 26214400 )
              {
                  timeout = 4800000;
              }
              else if ( a_dataStream.Length > 1048576 )
              {
                  timeout = 2400000;
              }
              else if ( a_dataStream.Length > 512000 )
              {
                  timeout = 960000;
              }

              // HttpWebRequest.Timeout is in milliseconds. Setting it here overrides whatever the
              // factory set for this request.
              request.Timeout = timeout;

              Stream writer = request.GetRequestStream();

              // The file is copied in chunks of 4096 bytes, so it is never held in memory whole.
              Byte[] buffer = new Byte[4096];
              int bytesRead = 0;
              double totalbytes = 0;
              // Rewinding sends the whole stream whatever position the caller left it at. This
              // requires a seekable stream.
              a_dataStream.Position = 0;
              while ((bytesRead = a_dataStream.Read(buffer, 0, buffer.Length)) > 0)
              {
                writer.Write(buffer, 0, bytesRead);
                // The progress callback gets the running total. Example: a 10000-byte file reports
                // 4096, 8192 and then 10000.
                if (a_WriteFileCmd != null)
                {
                  totalbytes += bytesRead;
                  a_WriteFileCmd.OnFileTransferProgress(new FileTransferArgs(totalbytes));
                }
              }

              // The request stream must be closed before GetResponse so that the upload is
              // complete.
              writer.Close();

              // An error HTTP status makes GetResponse throw WebException, so reaching the next
              // line means the upload was accepted.
              HttpWebResponse response = (HttpWebResponse)request.GetResponse();
              // Just need to read the return to see if there are any errors.
              response.Close();
            }
            catch (WebException e)
            {
              // Upload web failures map through CreateReturnStatus, so a timeout reports
              // TimeoutError.
              status = CreateReturnStatus(e);
              TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
            catch (Exception e)
            {
              TLogManager.UniqueInstance.WriteToSystemLog(e);
              // Other failures, such as reading the source stream, give Error.
              status = TStatus.Error;
            }

            m_webRequestFactory.DisposeWebRequest(ref request);
          }
          else
          {
            status = TStatus.ConnectionError;
          }

          return status;
        }

        /// <summary>
        /// GETs a_uri and copies the response body into a_dataStream. No credentials are attached,
        /// even when the lobby holds them.
        /// </summary>
        private TStatus GetFileContent(Uri a_uri, Stream a_dataStream)
        {
            TStatus status = TStatus.Error;
            HttpWebRequest request = m_webRequestFactory.CreateWebRequest(a_uri);

            if (request != null)
            {
                try
                {
                    status = TStatus.Good;
                    request.Method = "GET";

                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    Stream responseStream = response.GetResponseStream();
                    int bytesread = 0;
                    byte[] buffer = new byte[1024];
                    // The body is copied in 1024-byte chunks until Read returns 0.
                    while ((bytesread = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        a_dataStream.Write(buffer, 0, bytesread);
                    }

                    responseStream.Close();
                }
                catch (WebException e)
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(e);
                    // Every WebException gives CommunicationError here, timeouts included, because
                    // CreateReturnStatus is not used.
                    status = TStatus.CommunicationError;
                }
                catch (Exception e)
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(e);
                    // Other failures, such as writing to a_dataStream, give UnknownError.
                    status = TStatus.UnknownError;
                }

                m_webRequestFactory.DisposeWebRequest(ref request);
            }
            else
            {
                status = TStatus.ConnectionError;
            }

            return status;
        }

        private static TObixLobby FindLobbyForUri(Uri a_deviceUri)
        {
            TObixLobby lobby = TObixLobbyManager.UniqueInstance.Get(a_deviceUri.AbsoluteUri);
            if (lobby == null)
            {
                string deviceUri = a_deviceUri.AbsoluteUri;
                int indexOf = deviceUri.IndexOf(@"/evox/", StringComparison.Ordinal);
                // indexOf must be above 0, so a URI that starts with "/evox/" gets no fallback.
                if (indexOf > 0)
                {
                    // indexOf + 1 keeps the slash before "evox", giving a prefix with a trailing
                    // slash that matches a device registered at its root.
                    deviceUri = deviceUri.Substring(0, indexOf + 1);
                    lobby = TObixLobbyManager.UniqueInstance.Get(deviceUri);
                }
            }

            return lobby;
        }

        /// <summary>
        /// Builds the file-service operation URI as the lobby URI, then FileServicesHref, then
        /// "send" or "receive". It also creates the empty request and response values that the file
        /// methods fill in.
        /// </summary>
        private static TStatus GetFileServiceInfo(FileServiceType a_FileServiceType,
            TObixLobby a_Lobby,
            out Uri a_OperationUri,
            out TSmartValue a_InSmartValue, out TSmartValue a_OutSmartValue)
        {
            a_OperationUri = null;
            a_InSmartValue = null;
            a_OutSmartValue = null;

            string szFileServiceHref = null;
            if (FileServiceType.Send == a_FileServiceType)
            {
                szFileServiceHref = "send";
            }
            else if (FileServiceType.Receive == a_FileServiceType)
            {
                szFileServiceHref = "receive";
            }

            // The lobby must not be null. Both file methods check this before calling.
            string szAbsolute = TOPBase.URI.Add(a_Lobby.LobbyAbsolute, a_Lobby.FileServicesHref);
            szAbsolute = TOPBase.URI.Add(szAbsolute, szFileServiceHref);
            a_OperationUri = new Uri(szAbsolute);

            // Both values are created by type name through TSmartValueFactory. An exception from
            // the factory passes to the caller.
            a_OutSmartValue = TSmartValueFactory.CreateSmartValue("melremex:fileTransferResp_v1");
            a_InSmartValue = TSmartValueFactory.CreateSmartValue("melremex:fileTransferReq_v2");

            // Returns Good on every path that reaches here. Failures show up as exceptions
            // instead.
            return (TStatus.Good);
        }

        private static TStatus CreateReturnStatus(WebException a_webException)
        {
            TStatus status ;
            // Only the WebException's Status is inspected, so an HTTP error response also becomes
            // CommunicationError.
            WebExceptionStatus wes = a_webException.Status;
            if (wes == WebExceptionStatus.Timeout)
            {
                // This exception means we waited for the connection period 
                // and couldn't make a connection
                status = TStatus.TimeoutError;
            }
            else
            {
                // Every status other than Timeout, including ConnectFailure and ProtocolError,
                // maps here.
                status = TStatus.CommunicationError;
            }

            return status;
        }

        /// <summary>
        /// Returns a_Uri with trailing slashes removed and "?noecho=1" appended.
        /// </summary>
        private static Uri GetNoEchoUri(Uri a_Uri)
        {
            string uri = a_Uri.AbsoluteUri;
            if ( uri.EndsWith("/",StringComparison.Ordinal))
            {
                uri = uri.TrimEnd((char)'/');
            }

            uri = uri + "?noecho=1";

            Uri newUri = new Uri(uri);

            return (newUri);
        }
    }
}
