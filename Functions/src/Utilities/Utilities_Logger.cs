/*
 * Appends timestamped lines to one of four text files under the user's documents folder, chosen by
 * log type, and moves a file to an archive folder once it passes 512 KB. writeLog maps the LogType
 * to a current-file path and the shared archive folder. writeLogItem then checks the size, renames
 * and appends while holding a lock on the logger instance. Failures at any step are printed to the
 * console and not passed back to the caller.
 */
using System;
using System.IO;
using Functions.Utilities;

namespace Functions.Utilities
{
    public class Utilities_Logger
    {
        /// <summary>
        /// Gets a value indicating the sample rate of the log.
        /// </summary>
        public int SampleRate
        {
            // Always 0; nothing in this class reads it.
            get { return 0; }
        }


        /// <summary>
        /// Writes a log to a file.
        /// </summary>
        /// <param name="sLogLine"></param>
        /// <param name="logType"></param>
        public void writeLog(string sLogLine, LogType logType)
        {
            try
            {
                // Each type writes its own file in Current, and all share one Archive folder; a
                // LogType matching none of the four branches writes nothing.
                if (logType.Equals(LogType.Application))
                {
                    string currentLogFilePath = Utilities_Directory.MyDocumentFolderPath
                         + @"\Tracer TU\Service Logs\Current\appLogFile.txt";
                    string archiveLogFilePath = Utilities_Directory.MyDocumentFolderPath
                         + @"\Tracer TU\Service Logs\Archive\";
                    writeLogItem(logType, sLogLine, currentLogFilePath, archiveLogFilePath);
                }
                else
                    if (logType.Equals(LogType.Error))
                    {
                        string currentLogFilePath = Utilities_Directory.MyDocumentFolderPath
                           + @"\Tracer TU\Service Logs\Current\errorLogFile.txt";
                        string archiveLogFilePath = Utilities_Directory.MyDocumentFolderPath
                            + @"\Tracer TU\Service Logs\Archive\";
                        writeLogItem(logType, sLogLine, currentLogFilePath, archiveLogFilePath);
                    }
                    else
                        if (logType.Equals(LogType.System))
                        {
                            string currentLogFilePath = Utilities_Directory.MyDocumentFolderPath
                               + @"\Tracer TU\Service Logs\Current\systemLogFile.txt";
                            string archiveLogFilePath = Utilities_Directory.MyDocumentFolderPath
                                + @"\Tracer TU\Service Logs\Archive\";
                            writeLogItem(logType, sLogLine, currentLogFilePath, archiveLogFilePath);

                        }
                        else
                            if (logType.Equals(LogType.FileTransfer))
                            {
                                string currentLogFilePath = Utilities_Directory.MyDocumentFolderPath
                                  + @"\Tracer TU\Service Logs\Current\fileTransferLogFile.txt";
                                string archiveLogFilePath = Utilities_Directory.MyDocumentFolderPath
                                  + @"\Tracer TU\Service Logs\Archive\";
                                writeLogItem(logType, sLogLine, currentLogFilePath, archiveLogFilePath);
                            }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Writes log item.
        /// </summary>
        /// <param name="logType">LogType.</param>
        /// <param name="sLogLine">String.</param>
        /// <param name="currentLogFilePath">Filepath of the current log file.</param>
        /// <param name="archiveLogFilePath">Filepath of the archived log file.</param>
        public void writeLogItem(LogType logType, string sLogLine, string currentLogFilePath, string archiveLogFilePath)
        {
            StreamWriter sw = null;

            //Lock all logging functionality for duration of log write.
            lock (this)
            {
                try
                {
                    // The lock on this only serializes writers that use the same instance;
                    // separate Utilities_Logger objects writing the same file do not block each
                    // other.
                    string logFilePath = currentLogFilePath;
                    // Rotation happens only when the file exists and exceeds 512 × 1024 = 524,288
                    // bytes; a missing file is created by AppendText below.
                    FileInfo fi = new FileInfo(logFilePath);
                    // limit our file to 512k
                    if (fi.Exists && fi.Length > (512 * 1024))
                    {
                        // An empty archive path skips rotation, so the current file keeps growing.
                        if (archiveLogFilePath.Length > 0)
                        {
                            string archivedFileName;
                            // Archive prefix from the log type, or "Unknown" for any other value.
                            string fileName = (logType.Equals(LogType.System)) ? "System"
                                : (logType.Equals(LogType.Application)) ? ("Application")
                                : (logType.Equals(LogType.Error)) ? "Error"
                                : (logType.Equals(LogType.FileTransfer)) ? "FileTransfer" : "Unknown";

                            // {0:D} is the current culture's long date pattern, so the archive
                            // name holds the day but not the time, worded in the culture's
                            // language.
                            archivedFileName = fileName + "_" + string.Format("{0:D}.log", DateTime.Now);
                            Utilities_Files.renameFile(logFilePath, archiveLogFilePath + archivedFileName);

                            // sleep for 300ms while new log is being created
                            System.Threading.Thread.Sleep(300);
                        }
                    }
                    // pre-pend time to log line
                    string sLogFormat = string.Format("[{0:D}] : [{0:T}] - {1}", DateTime.Now, sLogLine);

                    // write line to log, then close file
                    using (sw = File.AppendText(logFilePath))
                    {
                        // Each line reads "[long date] : [long time] - message", with both parts
                        // taken from one DateTime.Now and formatted with current-culture patterns.
                        sw.WriteLine(sLogFormat);
                    }
                }
                catch (Exception e)
                {
                    // A rename or write failure is printed and that log line is dropped.
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    if (sw != null)
                        sw.Close();
                }
            }
        }
    }
}
