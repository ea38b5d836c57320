/*
 * Sends file and folder requests with HttpWebRequest to paths joined onto ServerAddress by
 * URI.Add. Each request goes through CreateWebRequest, which applies TimeoutInMilliseconds (30000
 * by default, or the value set by the CreateInstance overloads). ReadWriteStream copies response
 * bodies into a MemoryStream or a file. In the request methods, a WebException, which
 * HttpWebRequest also raises for error HTTP statuses, maps to TStatus.NetworkError; any other
 * exception maps to Failure and is written to Debug output. DownloadFile builds on
 * ExecuteGetRequest to save a response to a temporary file.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.IO;
using TObjectModel;
using TOPBase;

namespace OPSupport.App
{
    /// <summary>
    /// Performs file and folder requests against a server
    /// </summary>
    public class AppBlob : AppBase
    {
        /// <summary>
        /// Default per-request timeout in milliseconds, i.e. 30 seconds.
        /// </summary>
        private const int REQUEST_TIMEOUT = 30000;

        /// <summary>
        /// 300 seconds becomes a 300000 ms timeout through CreateInstance(string, int).
        /// </summary>
        public static AppBlob CreateLongRunningInstance(string serverAddress)
        {
            return OPSupport.App.AppBlob.CreateInstance(serverAddress, (300));
        }

        /// <summary>
        /// Takes seconds and stores milliseconds, e.g. 45 gives 45000. Values above 2147483 seconds
        /// overflow the int product.
        /// </summary>
        public static AppBlob CreateInstance(string serverAddress, int timeoutInSeconds)
        {
            OPSupport.App.AppBlob instance = OPSupport.App.AppBlob.CreateInstance(serverAddress);
            instance.TimeoutInMilliseconds = (int)(timeoutInSeconds * 1000);
            return instance;
        }

        /// <summary>
        /// Create an AppBlob instance.
        /// </summary>
        /// <param name="serverAddress"></param>
        /// <returns></returns>
        public static AppBlob CreateInstance(string serverAddress)
        {

            OPSupport.App.AppBlob appFile = new OPSupport.App.AppBlob();
            appFile.ServerAddress = serverAddress;

            return appFile;
        }



        public AppBlob()
            : base()
        {
            // Instances made directly, or through CreateInstance(string), keep this 30 second
            // default.
            TimeoutInMilliseconds = REQUEST_TIMEOUT;
        }

        /// <summary>
        /// This method used for getting blob instance to check whether file exists or not with timeout of 2 sec(2000 ms)
        /// </summary>
        /// <param name="a_Uri"></param>
        /// <param name="a_OutputValue"></param>
        /// <returns></returns>
        public TStatus ExecuteQuickGetRequest(string a_Uri, out System.IO.Stream a_OutputValue)
        {
            TStatus status = TStatus.Failure;
            HttpWebRequest webRequest = null;
            a_OutputValue = null;
            try
            {

                // Rewrites the parameter to the absolute URI, so the Debug messages below show the
                // full address.
                a_Uri = URI.Add(ServerAddress, a_Uri);
                webRequest = CreateWebRequest(a_Uri, "GET");
                // Overrides the instance timeout for this call only. A missing file, like any
                // error status, surfaces as a WebException and therefore as NetworkError rather
                // than Failure.
                webRequest.Timeout = 2000;
                if (webRequest != null)
                {

                    System.IO.Stream readStream = ((HttpWebResponse)webRequest.GetResponse()).GetResponseStream();

                    // The whole body is copied into memory and rewound to position 0. The caller
                    // gets a seekable stream it owns, and the network stream can be closed here.
                    MemoryStream writeStream = new MemoryStream();

                    this.ReadWriteStream(readStream, writeStream);
                    writeStream.Position = 0;
                    a_OutputValue = writeStream;

                    readStream.Close();
                    status = TStatus.Success;
                }

            }
            /*If its fails due to unavialbility of network*/
            catch (WebException webError)
            {
                Debug.WriteLine(String.Format("Exception in  ExecutePendingGet for url {0} {1}", a_Uri, webError.Message));
                status = TStatus.NetworkError;
            }
            catch (Exception e)
            {
                Debug.WriteLine(String.Format("Exception in  ExecutePendingGet for url {0} {1}", a_Uri, e.Message));
            }
            finally
            {
                if (webRequest != null)
                {
                    webRequest = null;
                }
            }

            return (TStatus)status;
        }

        public TStatus CreateFolder(string a_Uri)
        {
            TStatus status = TStatus.Failure;
            HttpWebRequest webRequest = null;
            try
            {

                a_Uri = URI.Add(ServerAddress, a_Uri);
                // Uses the custom method name "Create". The body is read into a MemoryStream and
                // dropped, so only the absence of an exception decides success.
                webRequest = CreateWebRequest(a_Uri, "Create");
                if (webRequest != null)
                {

                    System.IO.Stream readStream = ((HttpWebResponse)webRequest.GetResponse()).GetResponseStream();
                    MemoryStream writeStream = new MemoryStream();
                    this.ReadWriteStream(readStream, writeStream);
                    writeStream.Position = 0;
                    readStream.Close();
                    status = TStatus.Success;
                }
            }
            /*If its fails due to unavialbility of network*/
            catch (WebException webError)
            {
                Debug.WriteLine(String.Format("Exception in  CreateFolder for url {0} {1}", a_Uri, webError.Message));
                status = TStatus.NetworkError;
            }
            catch (Exception e)
            {
                Debug.WriteLine(String.Format("Exception in  CreateFolder for url {0} {1}", a_Uri, e.Message));
            }
            finally
            {
                if (webRequest != null)
                {
                    webRequest = null;
                }
            }

            return (TStatus)status;
        }


        public TStatus DeleteFolder(string a_Uri)
        {
            TStatus status = TStatus.Failure;
            HttpWebRequest webRequest = null;
            try
            {

                a_Uri = URI.Add(ServerAddress, a_Uri);
                // Same pattern as CreateFolder, with the method name "Delete".
                webRequest = CreateWebRequest(a_Uri, "Delete");
                if (webRequest != null)
                {
                    System.IO.Stream readStream = ((HttpWebResponse)webRequest.GetResponse()).GetResponseStream();
                    MemoryStream writeStream = new MemoryStream();
                    this.ReadWriteStream(readStream, writeStream);
                    writeStream.Position = 0;
                    readStream.Close();
                    status = TStatus.Success;
                }
            }
            /*If its fails due to unavialbility of network*/
            catch (WebException webError)
            {
                Debug.WriteLine(String.Format("Exception in  DeleteFolder for url {0} {1}", a_Uri, webError.Message));
                status = TStatus.NetworkError;
            }
            catch (Exception e)
            {
                Debug.WriteLine(String.Format("Exception in  DeleteFolder for url {0} {1}", a_Uri, e.Message));
            }
            finally
            {
                if (webRequest != null)
                {
                    webRequest = null;
                }
            }

            return (TStatus)status;
        }


        /// <summary>
        /// Executes the get request.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="a_OutputValue">The a_ output value.</param>
        /// <returns></returns>
        public TStatus ExecuteGetRequest(string a_Uri, out System.IO.Stream a_OutputValue)
        {
            TStatus status = TStatus.Failure;
            HttpWebRequest webRequest = null;
            a_OutputValue = null;
            try
            {
                a_Uri = URI.Add(ServerAddress, a_Uri);
                // Uses the instance timeout, unlike ExecuteQuickGetRequest.
                webRequest = CreateWebRequest(a_Uri, "GET");
                if (webRequest != null)
                {
                    System.IO.Stream readStream = ((HttpWebResponse)webRequest.GetResponse()).GetResponseStream();

                    MemoryStream writeStream = new MemoryStream();
                    this.ReadWriteStream(readStream, writeStream);
                    writeStream.Position = 0;
                    // a_OutputValue stays null on every failure path, because it is set only after
                    // the body is fully copied.
                    a_OutputValue = writeStream;

                    readStream.Close();
                    status = TStatus.Success;
                }

            }
            /*If its fails due to unavialbility of network*/
            catch (WebException webError)
            {
                Debug.WriteLine(String.Format("Exception in  ExecuteGetRequest for url {0} {1}", a_Uri, webError.Message));
                status = TStatus.NetworkError;
            }
            catch (Exception e)
            {
                Debug.WriteLine(String.Format("Exception in  ExecuteGetRequest for url {0} {1}", a_Uri, e.Message));
            }
            finally
            {
                if (webRequest != null)
                {
                    webRequest = null;
                }
            }
            return (TStatus)status;
        }

        /// <summary>
        /// Sends a POST with no body and ignores the response content. Success means the server
        /// answered with a non-error status.
        /// </summary>
        public TStatus ExecutePostRequest(string a_Uri)
        {
            TStatus status = TStatus.Failure;
            HttpWebRequest webRequest = null;
            try
            {

                a_Uri = URI.Add(ServerAddress, a_Uri);

                webRequest = CreateWebRequest(a_Uri, "Post");
                if (webRequest != null)
                {
                    HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                    webResponse.Close();
                    status = TStatus.Success;
                }
            }
            /*If its fails due to unavialbility of network*/
            catch (WebException webError)
            {
                Debug.WriteLine(String.Format("Exception in  ExecutePostRequest for url {0} {1}", a_Uri, webError.Message));
                status = TStatus.NetworkError;
            }
            catch (Exception e)
            {
                Debug.WriteLine(String.Format("Exception in  ExecutePostRequest for url {0} {1}", a_Uri, e.Message));
            }
            finally
            {
                if (webRequest != null)
                {
                    webRequest = null;
                }
            }

            return (TStatus)status;
        }


        /// <summary>
        /// Same POST, but the response body is buffered into a rewound MemoryStream that the caller
        /// receives and must close.
        /// </summary>
        public TStatus ExecutePostRequest(string a_Uri, out System.IO.Stream a_OutputValue)
        {
            TStatus status = TStatus.Failure;
            HttpWebRequest webRequest = null;
            a_OutputValue = null;
            try
            {

                a_Uri = URI.Add(ServerAddress, a_Uri);

                webRequest = CreateWebRequest(a_Uri, "Post");
                if (webRequest != null)
                {
                    HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                    System.IO.Stream readStream = webResponse.GetResponseStream();

                    MemoryStream writeStream = new MemoryStream();
                    this.ReadWriteStream(readStream, writeStream);
                    writeStream.Position = 0;
                    a_OutputValue = writeStream;
                    webResponse.Close();
                    status = TStatus.Success;
                }
            }
            /*If its fails due to unavialbility of network*/
            catch (WebException webError)
            {
                Debug.WriteLine(String.Format("Exception in  ExecutePostRequest for url {0} {1}", a_Uri, webError.Message));
                status = TStatus.NetworkError;
            }
            catch (Exception e)
            {
                Debug.WriteLine(String.Format("Exception in  ExecutePostRequest for url {0} {1}", a_Uri, e.Message));
            }
            finally
            {
                if (webRequest != null)
                {
                    webRequest = null;
                }
            }

            return (TStatus)status;
        }


        public TStatus ExecutePutRequest(string a_Uri, string a_localFileName)
        {

            TStatus status = TStatus.Failure;
            HttpWebRequest webRequest = null;
            try
            {

                a_Uri = URI.Add(ServerAddress, a_Uri);

                webRequest = CreateWebRequest(a_Uri, "Put");
                if (webRequest != null)
                {
                    // With buffering on, the written file data is held in memory before the
                    // request is sent.
                    webRequest.AllowWriteStreamBuffering = (bool)true;

                    System.IO.Stream writeStream = webRequest.GetRequestStream();
                    byte[] byteBuffer = new byte[4096];
                    // A missing or locked file throws here and ends in Failure, not NetworkError.
                    // FileShare.Read lets other readers keep the file open.
                    System.IO.FileStream fileStream = new System.IO.FileStream(a_localFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    int bytesRead = fileStream.Read(byteBuffer, 0, byteBuffer.Length);

                    // Copies in 4096-byte chunks until Read returns 0 at end of file.
                    while (bytesRead > 0)
                    {
                        writeStream.Write(byteBuffer, 0, bytesRead);
                        bytesRead = fileStream.Read(byteBuffer, 0, byteBuffer.Length);
                    }

                    fileStream.Close();
                    // The request stream is closed before GetResponse so that the request body is
                    // complete.
                    writeStream.Close();
                    HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                    webResponse.Close();
                    status = TStatus.Success;
                }
            }
            /*If its fails due to unavialbility of network*/
            catch (WebException webError)
            {
                Debug.WriteLine(String.Format("Exception in  ExecutePutRequest for url {0} {1}", a_Uri, webError.Message));
                status = TStatus.NetworkError;
            }
            catch (Exception e)
            {
                Debug.WriteLine(String.Format("Exception in  ExecutePutRequest for url {0} {1}", a_Uri, e.Message));
            }
            finally
            {
                if (webRequest != null)
                {
                    webRequest = null;
                }
            }

            return (TStatus)status;

        }



        /// <summary>
        /// Downloads through ExecuteGetRequest, so the whole body is held in memory first, then
        /// writes it to a new file in the temp folder and returns its path. When the GET fails, its
        /// status (such as NetworkError) is returned with a null file name. An exception while
        /// writing gives Failure, and a_TempFileName may then already name a partly written file.
        /// </summary>
        public TStatus DownloadFile(string a_Uri, out string a_TempFileName)
        {

            System.IO.Stream responseStrem = null;
            TStatus status = TStatus.Failure;
            a_TempFileName = null;

            try
            {

                if ((status = this.ExecuteGetRequest(a_Uri, out responseStrem)) == TStatus.Success)
                {
                    if (responseStrem != null)
                    {
                        // The name carries the current time in round-trip "O" format, with '-' and
                        // ':' replaced by '_' because ':' is not allowed in Windows file names;
                        // '.' and '+' stay as they are.
                        a_TempFileName = string.Format("{0}tmpFile_{1}", Path.GetTempPath(), DateTime.Now.ToString("O").Replace('-', '_').Replace(':', '_'));

                        if (File.Exists((string)a_TempFileName))
                        {
                            File.Delete((string)a_TempFileName);
                        }

                        FileStream fileStream = new FileStream((string)a_TempFileName, FileMode.Create, FileAccess.Write);

                        this.ReadWriteStream(responseStrem, fileStream);

                        responseStrem.Close();
                        fileStream.Close();

                        status = TStatus.Success;
                    }
                    else
                    {
                        status = TStatus.Failure;
                    }
                }
            }
            catch (Exception)
            {
                status = TStatus.Failure;
            }
            return (TStatus)status;
        }

        /// <summary>
        /// Creates a request for an absolute URI with the given method and the instance timeout.
        /// WebRequest.Create throws for a URI it cannot parse, and the cast throws for non-HTTP
        /// schemes; callers report both as Failure.
        /// </summary>
        private HttpWebRequest CreateWebRequest(string a_Uri, string a_requestMethod)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(a_Uri);
            webRequest.Method = a_requestMethod;
            webRequest.Timeout = TimeoutInMilliseconds;

            return webRequest;
        }

        /// <summary>
        /// Copies from readStream to writeStream in 1024-byte chunks until Read returns 0. Neither
        /// stream is closed or rewound here, so callers reset Position and close the streams
        /// themselves.
        /// </summary>
        void ReadWriteStream(System.IO.Stream readStream, System.IO.Stream writeStream)
        {
            int Length = 1024;
            Byte[] buffer = new Byte[Length];
            int bytesRead = readStream.Read(buffer, 0, Length);
            while (bytesRead > 0)
            {
                writeStream.Write(buffer, 0, bytesRead);
                bytesRead = readStream.Read(buffer, 0, Length);
            }
        }

        /// <summary>
        /// Reads the rest of the stream as text using StreamReader's default UTF-8 decoding, which
        /// also detects a byte order mark.
        /// </summary>
        string ConvertStreamToString(System.IO.Stream a_DataStream)
        {
            string responseString = String.Empty;
            StreamReader sr = new StreamReader(a_DataStream);
            return sr.ReadToEnd();
        }
    }
}
