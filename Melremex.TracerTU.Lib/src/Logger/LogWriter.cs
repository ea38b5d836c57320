using System;
using System.IO;
using System.Threading;
using Functions.Utilities;

namespace Melremex.TracerTU.Logger
{
	/// <summary>
	/// Appends timestamped lines to per-type log files under My Documents and moves a file to the
	/// archive folder once it passes the size limit.
	/// </summary>
	public static class LogWriter
	{
		#region Low-Level write methods for different logs

		/// <summary>
		/// Writes a log entry to the Application log for TBAS.
		/// </summary>
		/// <param name="sLogLine">The log message.</param>
		public static void WriteAppLogItem(string sLogLine)
		{
			try
			{
				WriteLog("Application", sLogLine,
							l_AppLogFilePath, l_ArchiveLogFilePath);
			}
			catch (Exception ex)
			{
				// Failures are routed to the error log; the error log itself falls back to the
				// console, so a failing write cannot recurse.
				WriteErrorLogItem("LogWriter.WriteAppLogItem - " + ex.Message);
			}
		}

		/// <summary>
		/// Writes a log entry to the Error log for TBAS.
		/// </summary>
		/// <param name="sLogLine">The log message.</param>
		public static void WriteErrorLogItem(string sLogLine)
		{
			try
			{
				WriteLog("Error", sLogLine,
							l_ErrorLogFilePath, l_ArchiveLogFilePath);
			}
			catch (Exception ex)
			{
				Console.WriteLine("LogWriter.WriteErrorLogItem - " + ex.Message);
			}
		}

		/// <summary>
		/// Writes a log entry to the System log for TBAS.
		/// </summary>
		/// <param name="sLogLine">The log message.</param>
		public static void WriteSystemLogItem(string sLogLine)
		{
			try
			{
				WriteLog("System", sLogLine,
							l_SystemLogFilePath, l_ArchiveLogFilePath);
			}
			catch (Exception ex)
			{
				WriteErrorLogItem("LogWriter.WriteSystemLogItem - " + ex.Message);
			}
		}

		/// <summary>
		/// Writes a log entry to the FileTransfer log for TBAS.
		/// </summary>
		/// <param name="sLogLine">The log message.</param>
		public static void WriteFileTransferLogItem(string sLogLine)
		{
			try
			{
				WriteLog("FileTransfer", sLogLine,
					l_FileTransferLogFilePath, l_ArchiveLogFilePath);
			}
			catch (Exception ex)
			{
				WriteErrorLogItem("LogWriter.WriteFileTransferLogItem - " + ex.Message);
			}
		}

		/// <summary>
		/// Performs the 'write' to the appropriate log file.
		/// </summary>
		private static void WriteLog(string sLogType,
										string sLogLine,
										string currentLogFilePath,
										string archiveLogFilePath)
		{
			try
			{
				// Archiving runs before the append, so a file that grew past the limit is moved
				// away and this line starts a new file.
				DoArchiveFile(sLogType, currentLogFilePath, archiveLogFilePath);

				string logLine;
                // Both placeholders use the same timestamp: {0:D} gives the long date and {0:T}
                // the long time.
                logLine = string.Format("[{0:D}] : [{0:T}] - {1}", DateTime.Now, sLogLine);

				Directory.CreateDirectory(Path.GetDirectoryName(currentLogFilePath));
				using (StreamWriter sw = File.AppendText(currentLogFilePath))
				{
					sw.WriteLine(logLine);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are swallowed here, so the callers' catch blocks only see failures
				// raised outside WriteLog.
				Console.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Checks the current log file size and archives it, if needed.
		/// </summary>
		/// <param name="sLogType"> The log file type.</param>
		/// <param name="currentLogFilePath"> the path to the current log file.</param>
		/// <param name="archiveLogFilePath">the path to the archive log folder.</param>
		private static void DoArchiveFile(string sLogType, 
											string currentLogFilePath, 
											string archiveLogFilePath)
		{
			FileInfo currentLog = new FileInfo(currentLogFilePath);

            // A file is archived only after it exceeds 524288 bytes (512 KB), and never when no
            // archive folder is set.
            if (currentLog.Exists
				&& currentLog.Length > BKGND_LOG_FILE_MAX_SIZE
				&& archiveLogFilePath.Length > 0)
			{
				// The archive name carries only the date, so a second archive of the same type on
				// the same day targets the same file name.
				string logFileDate = String.Format("{0:D}.log", DateTime.Now);
                string backupLogFileName = sLogType + "_" + logFileDate;
				Utilities_Files.renameFile(currentLogFilePath, archiveLogFilePath + backupLogFileName);
				// Waits 300 ms after the rename before the next append.
				Thread.Sleep(const_PreFileArchiveWait);
			}
		}

		private const long BKGND_LOG_FILE_MAX_SIZE = 524288L;
		private const int const_PreFileArchiveWait = 300;

		private static readonly string l_ArchiveLogFilePath =
            String.Concat(Utilities_Directory.MyDocumentFolderPath,
						"\\Tracer TU\\Service Logs\\Archive\\");
		private static readonly string l_CurrentLogFilePath =
            String.Concat(Utilities_Directory.MyDocumentFolderPath,
						"\\Tracer TU\\Service Logs\\Current\\");
		private static readonly string l_AppLogFilePath = l_CurrentLogFilePath + "appLogFile.txt";
		private static readonly string l_ErrorLogFilePath = l_CurrentLogFilePath + "errorLogFile.txt";
		private static readonly string l_SystemLogFilePath = l_CurrentLogFilePath + "systemLogFile.txt";
		private static readonly string l_FileTransferLogFilePath = l_CurrentLogFilePath + "fileTransferLogFile.txt";
		#endregion
	}
}
