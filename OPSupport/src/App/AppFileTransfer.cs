/*
 * Moves files between this program and a device over the base class's communication link, and
 * buffers every transfer in a MemoryStream. The public SendFileToDevice overloads copy any
 * non-memory stream into memory and choose or accept a delay. They then funnel into one private
 * method, which writes the file with a TWriteFileCommand and routes its progress through
 * writeFile_FileTransferPogress to either a BackgroundWorker or the FileTransferProgressChanged
 * event. That routing depends on two fields set on each send, the worker and the total size, which
 * the progress handler reads while the command runs. Sends to location "tgp" first remove any
 * program of the same name from the device and wait for it to leave the device's program list.
 * Reads fill a MemoryStream through a TReadFileCommand, and copies to a non-memory stream or a
 * local file happen only on OK.
 */
namespace OPSupport.App
{
    using OPSupport.Exceptions;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;
    using TObjectModel;
    using TObjectModel.TObjectMgr;
    using TOPBase;
    using TOPKernel;
    using TCommunicationMgr = TOPKernel.TCommunicationMgr;
    using TMetadata;

    public class AppFileTransfer : AppBase
    {
        /// <summary>
        /// Worker passed to the latest send; writeFile_FileTransferPogress reports to it, and when
        /// it is null the progress goes to FileTransferProgressChanged instead.
        /// </summary>
        private BackgroundWorker m_BgWorker;
        /// <summary>
        /// Byte length of the content being sent, set before the write command runs so the progress
        /// handler can compute the percent and the kilobyte totals.
        /// </summary>
        private long m_TotalFileSize;
        /// <summary>
        /// Values stored by the AddObject overloads, which access it only under a lock on this
        /// object.
        /// </summary>
        private readonly TSmartData smartData = TObjectModel.TSmartDataFactory.CreateSmartData();

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        public void AddObject(string a_strRelativeLocation)
        {
            // The two-argument overload takes the same lock again; Monitor locks are re-entrant
            // for the same thread, so this nesting does not block.
            lock (this.smartData)
            {
                this.AddObject(a_strRelativeLocation, null);
            }
        }

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <param name="a_SV">The a_ SV.</param>
        public void AddObject(string a_strRelativeLocation, TSmartValue a_SV)
        {
            lock (this.smartData)
            {
                this.smartData.AddSmartValue(a_strRelativeLocation, a_SV);
            }
        }

        /// <summary>
        /// Copies from the source's current position to its end in 1024-byte chunks, stopping when
        /// Read returns 0; 2500 bytes take reads of 1024, 1024 and 452. Neither stream is rewound,
        /// so callers set Position themselves.
        /// </summary>
        private static void TransferSteamData(Stream a_srcStream, Stream a_destStream)
        {
            int bytesRead = 0;
            byte[] buffer = new byte[1024];

            while ((bytesRead = a_srcStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                a_destStream.Write(buffer, 0, bytesRead);
            }
        }


        /// <summary>
        /// Sending to location "app" on a UC400 or an undefined device type gives the write command
        /// a 10000 ms delay. The location is trimmed and lower-cased first, so " App " also
        /// matches; every other case uses no delay.
        /// </summary>
        public TStatus SendFileToDevice(string a_FileUri, string a_location, Stream a_FileStream, BackgroundWorker a_bgWorker, DoWorkEventArgs a_DoArgs)
        {
            TStatus status = TStatus.Error;

            int milliSecondDelay = 0;
            if (_DeviceType == DeviceType.UC400 || _DeviceType == DeviceType.Undefined)
            {
                if(a_location.Trim().ToLower().Equals("app"))
                {
                    milliSecondDelay = 10000;
                }
            }

            // A MemoryStream passes through as is. Any other stream is first copied fully into
            // memory and rewound so the write starts at byte 0, and that copy is closed after the
            // send returns.
            if (a_FileStream is MemoryStream)
            {
                status = this.SendFileToDevice(a_FileUri, a_location, a_FileStream as MemoryStream, a_bgWorker, a_DoArgs, milliSecondDelay);
            }
            else
            {
                MemoryStream memstream = new MemoryStream();
                TransferSteamData(a_FileStream, memstream);
                memstream.Position = 0;
                status = this.SendFileToDevice(a_FileUri, a_location, memstream, a_bgWorker, a_DoArgs, milliSecondDelay);
                memstream.Close();
            }
            return status;
        }

        /// <summary>
        /// Same buffering as the overload above, but it uses the caller's delay instead of one
        /// chosen from the device type and location.
        /// </summary>
        public TStatus SendFileToDevice(string a_FileUri, string a_location, Stream a_FileStream, BackgroundWorker a_bgWorker, DoWorkEventArgs a_DoArgs, int a_MillisecondDelay)
        {
            TStatus status = TStatus.Error;
            if (a_FileStream is MemoryStream)
            {
                status = this.SendFileToDevice(a_FileUri, a_location, a_FileStream as MemoryStream, a_bgWorker, a_DoArgs, a_MillisecondDelay);
            }
            else
            {
                MemoryStream memstream = new MemoryStream();
                TransferSteamData(a_FileStream, memstream);
                memstream.Position = 0;
                status = this.SendFileToDevice(a_FileUri, a_location, memstream, a_bgWorker, a_DoArgs, a_MillisecondDelay);
                memstream.Close();
            }
            return status;
        }

        /// <summary>
        /// Core of every send. The worker and the total size are stored in fields before the
        /// command runs because the progress handler reads them, and each send overwrites them.
        /// </summary>
        private TStatus SendFileToDevice(string a_FileUri, string a_location, MemoryStream a_FileContent, BackgroundWorker a_bgWorker, DoWorkEventArgs a_DoArgs, int a_MillisecondDelay)
        {
            this.m_BgWorker = a_bgWorker;
            // A "tgp" send first removes an existing program of the same name, and returns Error
            // without transferring anything if that removal fails. This match is exact, unlike the
            // trimmed, lower-cased "app" check.
            if (a_location.Equals("tgp") && !DeleteTGP2Program(a_FileUri))
            {
                return TStatus.Error;
            }
            this.m_TotalFileSize = a_FileContent.Length;
            // A worker, when given, takes precedence; the event gets the starting message only
            // when no worker is given and something has subscribed.
            if (m_BgWorker != null)
            {
                m_BgWorker.ReportProgress(0, "Preparing file for transfer...");
            }
            else if (this.FileTransferProgressChanged != null)
            {
                //Report 0 progress and send some text to inform the user what is going on
                TCommunicationMgr.FileTransferArgs args = new TCommunicationMgr.FileTransferArgs(0);
                args.FileSize = (double)m_TotalFileSize;
                args.StatusText = "Preparing file for transfer...";
                this.FileTransferProgressChanged(this, args);
            }

            TWriteFileCommand command = (TWriteFileCommand) this.CommunicationLink.CreateCommand(TCommand.CommandType.WriteFile);
            command.FileURI = new TEvoxURI(base.ServerAddress);
            command.FilePath = a_FileUri;
            command.Location = a_location;
            command.DataStream = a_FileContent;
            command.MillisecondDelay = a_MillisecondDelay;
            // Progress from the command goes through writeFile_FileTransferPogress, which measures
            // it against m_TotalFileSize.
            command.FileTransferPogress += new EventHandler<TCommunicationMgr.FileTransferArgs>(this.writeFile_FileTransferPogress);
            return command.Execute();
        }

        //passes 2 things to external consumers of this class: the progress details and the status progress text (if a worker was not supplied in
        //the call to SendFileToDevice.
        public event EventHandler<TCommunicationMgr.FileTransferArgs> FileTransferProgressChanged;

        /// <summary>
        /// Turns transferred bytes into a percent and a kilobyte text; for 2560 of 10240 bytes the
        /// percent is 25.
        /// </summary>
        private void writeFile_FileTransferPogress(object sender, TCommunicationMgr.FileTransferArgs e)
        {
            int percentComplete = (int)((e.TransferredSize * 100 / this.m_TotalFileSize));
            double currentSize = e.TransferredSize/1024.0;
            // maxSize holds whole kilobytes rounded down, because the division is done on longs
            // before the conversion to double. For 5000 bytes it is 4, so a currentSize of 4.88 is
            // clamped to 4 below and the text never shows more transferred than the total.
            double maxSize = this.m_TotalFileSize/1024L;
            if (this.m_BgWorker != null) //we have a background worker
            {
                if (currentSize > maxSize)
                {
                    currentSize = maxSize;
                }
                this.m_BgWorker.ReportProgress(percentComplete, string.Format("Transferred {0:N0}kb / {1:N0}kb", currentSize, maxSize));
                return;
            }
            else //no background worker so send to an event consumer
            {
                // The command's own event args are reused with the file size and text filled in,
                // and they are raised only if there is a subscriber.
                e.FileSize = (double)this.m_TotalFileSize;
                if (currentSize > maxSize)
                {
                    currentSize = maxSize;
                }
                e.StatusText = string.Format("Transferred {0:N0}kb / {1:N0}kb", currentSize, maxSize);
                if (this.FileTransferProgressChanged != null)
                {
                    FileTransferProgressChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Performs the program exist process.
        /// </summary>
        /// <param name="a_FileUri">The a_ file URI.</param>
        /// <returns>If file is deleted successfully and progam exist then true else false</returns>
        private bool PerformProgramExistProcess(string a_FileUri)
        {
            bool retVal = true;
            int programCheckCount = 0;
            ArrayList programExistCollection = TControllerInfo.GetTGPProgramNamesList(base.ServerAddress);
            // Every ".bc" is removed so the name matches the entries in the device's program list,
            // e.g. "pump.bc" becomes "pump".
            a_FileUri = a_FileUri.Replace(".bc", "");
            // A name that is not listed needs no delete and leaves the result true.
            if (programExistCollection.Contains(a_FileUri))
            {
                ControllerOperation operation = new ControllerOperation();
                operation.ServerAddress = base.ServerAddress;
                if (operation.DeleteTGPProgram(a_FileUri))
                {
                    // After a successful delete, polls the program list once a second. The count
                    // is checked before the sleep, so if the name is still listed it gives up and
                    // returns false after 11 sleeps, about 11 seconds.
                    while (TControllerInfo.GetTGPProgramNamesList(base.ServerAddress).Contains(a_FileUri))
                    {
                        if (programCheckCount > 10)
                        {
                            retVal = false;
                            break;
                        }
                        else
                        {
                            // 1 second delay for delete to happen..
                            Thread.Sleep(1000);
                            programCheckCount++;
                        }
                    }
                }
                else
                {
                    retVal = false;
                }
            }
            return retVal;
            
        }

        /// <summary>
        /// Deletes the TG p2 program.
        /// </summary>
        /// <param name="a_FileUri">The a_ file URI.</param>
        public bool DeleteTGP2Program(string a_FileUri)
        {
            // The result stays true when the program is not on the device. Once the program is
            // found, the result becomes true again only after a successful delete, its
            // disappearance from the list and an OK refresh.
            bool retVal = true;
            int programCheckCount = 0;
            ArrayList programExistCollection = TControllerInfo.GetTGPProgramNamesList(base.ServerAddress);
            a_FileUri = a_FileUri.Replace(".bc", "");
            if (programExistCollection.Contains(a_FileUri))
            {
                ControllerOperation operation = new ControllerOperation();
                operation.ServerAddress = base.ServerAddress;
                retVal = false;
                if (operation.DeleteTGPProgramOnly(a_FileUri))
                {
                    // Checks the list up to 11 times with a one-second sleep after each miss, so a
                    // program gone by the third check costs two sleeps. If it is still listed
                    // after 11 checks, the result stays false.
                    while (programCheckCount < 11)
                    {
                        // Once the name is missing, RefreshTGPApp is called, and only its OK
                        // status counts as success.
                        if (!TControllerInfo.GetTGPProgramNamesList(base.ServerAddress).Contains(a_FileUri))
                        {
                            // Added to update alocation table
                            retVal = operation.RefreshTGPApp(ServerAddress) == TStatus.OK;
                            break;
                        }
                        else
                        { 
                            // 1 second delay for delete to happen..
                            Thread.Sleep(1000);
                            programCheckCount++;
                        }
                    }
                    
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads with no file type set, straight into the given MemoryStream; exceptions pass to
        /// the caller unwrapped.
        /// </summary>
        private TStatus GetFileFromDevice(string a_FileUri, MemoryStream a_FileContent)
        {
            TReadFileCommand command = (TReadFileCommand) this.CommunicationLink.CreateCommand(TCommand.CommandType.ReadFile);
            command.FileURI = new TEvoxURI(base.ServerAddress);
            command.FilePath = a_FileUri;
            command.DataStream = a_FileContent;
            return command.Execute();
        }

        /// <summary>
        /// Same read but with a file type. Any exception is wrapped in TFileConfigExceptions, which
        /// carries the URI in its message and the original as the inner exception.
        /// </summary>
        public TStatus GetFileFromDevice(string a_FileUri,string filetype, MemoryStream a_FileContent)
        {
            TStatus tStatus = TStatus.Error;
             try
            {
                TReadFileCommand command = (TReadFileCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.ReadFile);
                command.FileURI = new TEvoxURI(base.ServerAddress);
                command.FilePath = a_FileUri;
                command.FileType = filetype;
                command.DataStream = a_FileContent;
                tStatus = command.Execute();
           }
            catch (System.Exception ex)
            {
                // Failed while reading file from device.
                throw new TFileConfigExceptions(string.Format("AppFileTransfer.GetFileFromDevice() --> Exception while reading URI : {0} ! ", a_FileUri), ex);
            }
           
            return tStatus;
        }
        
        /// <summary>
        /// Returns Error without sending if the stream cannot be read. Otherwise it buffers like
        /// the overloads above and calls the five-argument overload with no worker, so progress
        /// goes to the event. Exceptions, including those from the "tgp" delete step, come back
        /// wrapped in TFileConfigExceptions.
        /// </summary>
        public TStatus SendFileToDevice(string a_FileUri, string a_location, Stream a_FileStream)
        {
            TStatus tStatus = TStatus.Error;
            try
            {
                if (a_FileStream.CanRead)
                {

                    if (a_FileStream is MemoryStream)
                    {
                        tStatus = this.SendFileToDevice(a_FileUri, a_location, a_FileStream as MemoryStream, null, null);
                    }
                    else
                    {
                        MemoryStream memstream = new MemoryStream();
                        TransferSteamData(a_FileStream, memstream);
                        memstream.Position = 0;
                        tStatus = this.SendFileToDevice(a_FileUri, a_location, memstream, null, null);
                        memstream.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                throw new TFileConfigExceptions("AppFileTransfer.SendFileToDevice() --> Exception! ", ex);
            }
            return tStatus;
        }
        /// <summary>
        /// Uses an empty location, so neither the "app" delay nor the "tgp" delete applies.
        /// </summary>
        public TStatus SendFileToDevice(string a_fileUri, Stream a_FileStream)
        {
            return this.SendFileToDevice(a_fileUri, string.Empty, a_FileStream);
        }

        /// <summary>
        /// The MemoryStream argument still binds to the three-argument Stream overload, because no
        /// two-string overload takes a MemoryStream.
        /// </summary>
        public TStatus SendFileToDevice(string a_fileUri, MemoryStream a_FileStream)
        {
            return this.SendFileToDevice(a_fileUri, string.Empty, a_FileStream);
        }

        /// <summary>
        /// Returns Error when the stream cannot be written. A non-memory stream gets data only on
        /// OK, copied from the rewound buffer into the target at the target's current position; on
        /// failure the target is left untouched.
        /// </summary>
        public TStatus GetFileFromDevice(string a_FileUri, Stream a_FileStream)
        {
            TStatus tStatus = TStatus.Error;
            if (a_FileStream.CanWrite)
            {
                if (a_FileStream is MemoryStream)
                {
                    // Binds to the private MemoryStream overload, the more specific match.
                    tStatus = this.GetFileFromDevice(a_FileUri, a_FileStream as MemoryStream);
                }
                else
                {
                    MemoryStream memstream = new MemoryStream();
                    tStatus = this.GetFileFromDevice(a_FileUri, memstream);
                    if (tStatus == TStatus.OK)
                    {
                        memstream.Position = 0;
                        TransferSteamData(memstream, a_FileStream);
                    }
                    memstream.Close();
                }
            }

            return tStatus;
        }

        public TStatus SendTGPProgramToDevice(string fileUri)
        {

            try
            {
                // Loads the whole local file into a MemoryStream: SetLength sizes it and the file
                // is read straight into its buffer, which leaves Position at 0 for the send.
                FileStream fileStream = File.OpenRead(fileUri);
                MemoryStream memoryStreamSendTGPToDel = new MemoryStream();
                memoryStreamSendTGPToDel.SetLength(fileStream.Length);
                fileStream.Read(memoryStreamSendTGPToDel.GetBuffer(), 0, (int)fileStream.Length);
                memoryStreamSendTGPToDel.Flush();
                fileStream.Close();

                //Extracted string from URI, if slahed provided for Windows.
                string strFileUri = new FileInfo(fileUri).Name;

                // Only the file name, without folders, is used on the device, and location "tgp"
                // makes the send delete any program already there under that name.
                TStatus tStatus = this.SendFileToDevice(strFileUri, "tgp", memoryStreamSendTGPToDel);

                return tStatus;
            }
            catch (System.Exception ex)
            {
                throw new TFileConfigExceptions("AppFileTransfer.SendTGPProgramToDevice() --> Exception! ", ex);
            }

        }

        /// <summary>
        /// Sends the files in order and stops at the first non-OK status, returning it; nothing
        /// here undoes earlier sends. A null array gives Error and an empty array gives OK, and
        /// exceptions are wrapped in TFileConfigExceptions.
        /// </summary>
        public TStatus SendTGPProgramToDevice(string[] tgpFilesUri)
        {
            if(tgpFilesUri == null)
            {
                return TStatus.Error;
            }

            try
            {
                foreach (string fileUri in tgpFilesUri)
                {
                    FileStream fileStream = File.OpenRead(fileUri);
                    MemoryStream memoryStreamSendTGP = new MemoryStream();
                    memoryStreamSendTGP.SetLength(fileStream.Length);
                    fileStream.Read(memoryStreamSendTGP.GetBuffer(), 0, (int)fileStream.Length);
                    memoryStreamSendTGP.Flush();
                    fileStream.Close();

                    //Extracted string from URI, if slahed provided for Windows.
                    string strFileUri = new FileInfo(fileUri).Name;

                    TStatus tStatusper = this.SendFileToDevice(strFileUri, "tgp", memoryStreamSendTGP);
                    if(tStatusper != TStatus.OK)
                    {
                        return tStatusper;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new TFileConfigExceptions("AppFileTransfer.SendTGPProgramToDevice() --> Exception! ", ex);
            }
            return TStatus.OK;

        }

        /// <summary>
        /// Reads a program by its device name and saves it to a local path only on OK. An existing
        /// file at that path is truncated first, so no old bytes remain.
        /// </summary>
        public TStatus GetTGPProgramFromDevice(string a_FileUri,string progNameinDevice)
        {
            // The read command fills this stream, and the stream is written to disk only after OK.
            MemoryStream tgpMemoryStream = new System.IO.MemoryStream();
            TReadFileCommand command = (TReadFileCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.ReadFile);
            command.FileURI = new TEvoxURI(base.ServerAddress);
            command.FilePath = progNameinDevice;
            command.FileType = "tgp";
            command.DataStream = tgpMemoryStream;
            TStatus tStatus = command.Execute();

            if (tStatus == TStatus.OK)
            {
                FileStream fileStream = File.Create(a_FileUri);
                // WriteTo writes the stream's entire contents, whatever its position.
                tgpMemoryStream.WriteTo(fileStream);
                fileStream.Flush();
                fileStream.Close();
            }
            return tStatus;
        }

        /// <summary>
        /// Sends a local file under a device name and uses fileType as the location, so "tgp" and
        /// "app" get the same delete and delay handling as other sends. Exceptions are not wrapped
        /// here.
        /// </summary>
        public TStatus SendFileToDevice(string fileUri, string fileNameinDevice, string fileType)
        {
            FileStream fileStream = File.OpenRead(fileUri);
            MemoryStream memoryStreamSendTGP = new MemoryStream();
            memoryStreamSendTGP.SetLength(fileStream.Length);
            fileStream.Read(memoryStreamSendTGP.GetBuffer(), 0, (int)fileStream.Length);
            memoryStreamSendTGP.Flush();
            fileStream.Close();

            TStatus tStatus = this.SendFileToDevice(fileNameinDevice, fileType, memoryStreamSendTGP, null, null);

            return tStatus;
        }
    }

}
