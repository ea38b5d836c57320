/*
 * Buffers log text in memory and writes it to a rolling file from a background worker thread. Log
 * and privateEnqueue stamp each message with the time and add it to a queue, then signal
 * m_pLogEvent. privateLogWorkFunction wakes on that signal, drains the queue into one tagged
 * block, rolls the file over if the block would push it past the size limit, and writes the block
 * under the Monitor lock on this instance. Initialize must run before Log, since it creates the
 * queue, events, file and thread. Destroy sets the terminating flag and waits for the worker to
 * write a final block before releasing everything.
 */
namespace TOPBase.TLogMgr
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using TOPBase;
  using System.Globalization;
  using System.IO;
  using System.Text;
  using System.Threading;
  using TOPBase.Threading;

  public sealed class TLog : IDisposable
  {
    private static string APP_OPENANGLE = "<";
    private static string APP_CLOSEANGLE = ">";
    private static string APP_BLOCK_START_TAG = "<LOG_BLOCK>";
    private static string APP_BLOCK_END_TAG = "</LOG_BLOCK>";
    private static string APP_DATE_FORMAT = "._{0}_{1}_{2}";
    private static string APP_TIME_FORMAT = "_{0}_{1}_{2}_{3}.log";
    private static string APP_SEPARATOR = " - ";

    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    private const short BLOCK_SEARCH_LIMIT = 2048;
    private bool m_bInitialized;
    /// <summary>
    /// Incremented once per written block, not per message, and never reset while the object lives.
    /// </summary>
    private long m_recordNumber;

    private bool m_bTerminating;
    private bool m_bLogRecordNumber;
    private bool m_bLogTime;
    private bool m_bRollover;
    private long m_sizeLimit;

    /// <summary>
    /// Bare file name of the live log; FilePath combines it with m_pLogPath, and it also serves as
    /// the search pattern when old files are cleaned up.
    /// </summary>
    private string m_pLogName;
    private string m_pLogPath;
    private Queue<string> m_pLogDataQueue;
    private StreamWriter m_pLogFile;
    private AutoResetEvent m_pLogEvent;
    private AutoResetEvent m_pLogTerminateEvent;
    private TThread m_pLogThread;

    /// <summary>
    /// Any exception is swallowed, so callers never fail because of logging. That includes a call
    /// made before Initialize, when the queue is still null.
    /// </summary>
    public void Log(string a_pText)
    {
      try
      {
        privateEnqueue( a_pText );
      }
      catch (Exception)
      {
      }
    } // Log


    /// <summary>
    /// Compares the current file length plus the block's character count (not its encoded byte
    /// count) with m_sizeLimit. Example: a 65,000-byte file and a 600-character block give 65,600 ≥
    /// 65,536, so a rollover is needed. If rollover is disabled or no file is open, the answer is
    /// false.
    /// </summary>
    private bool privateNeedToRollover(int a_iNewBytesLength)
    {
      bool bNeedToRollover = false;

      if (m_bRollover)
      {
        privateLock();

        if ((m_pLogFile != null) && (m_pLogFile.BaseStream != null))
        {
          if (((m_pLogFile.BaseStream.Length + a_iNewBytesLength) >= m_sizeLimit))
          {
            bNeedToRollover = true;
          }
        }

        privateUnlock();
      }

      return bNeedToRollover;
    }

    /// <summary>
    /// Each read has a side effect: it creates the log directory if it is missing. Example:
    /// "C:\Temp" and "System.log" give "C:\Temp\System.log".
    /// </summary>
    public String FilePath
    {
      get
      {
        StringBuilder sbName = new StringBuilder();
        sbName.Append(m_pLogPath);

        if (Directory.Exists(m_pLogPath) == false)
        {
          Directory.CreateDirectory(m_pLogPath);
        }

        sbName.Append(Path.DirectorySeparatorChar);
        sbName.Append(m_pLogName);

        return sbName.ToString();
      }
    } 
    
    /// <summary>
    /// Closes the live file, renames it with a time suffix, opens a new file under the original
    /// name, and then prunes old files. The resulting name looks like
    /// "System.log._Y_M_D_h_m_s_ticks.log".
    /// </summary>
    private void privateRollover()
    {
      privateLock();

      // calculate new name for the old log file

      DateTime now = DateTime.Now;
      StringBuilder sbNewName = new StringBuilder(FilePath);
      sbNewName.AppendFormat(APP_DATE_FORMAT, now.Year.ToString(), now.Month.ToString(), now.Day.ToString());
      // The tick count makes names unique even when two rollovers fall within the same second.
      sbNewName.AppendFormat(APP_TIME_FORMAT, now.Hour.ToString(), now.Minute.ToString(), now.Second.ToString(), DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture));

      string sNewLogName = sbNewName.ToString();

      // terminate old stream, and rename file
      if (m_pLogFile != null)
      {
        m_pLogFile.Close();
      }

      // If the first rename throws an IOException and the file still exists, a fresh timestamp is
      // taken and the rename is tried once more. Other failures are ignored, and the stream is
      // reopened in append mode on whatever file remains.
      try
      {
        File.Move(FilePath, sNewLogName);
      }
      catch (IOException)
      {
        if (File.Exists(FilePath))
        {
          now = DateTime.Now;
          StringBuilder sbNewName2 = new StringBuilder(FilePath);
          sbNewName2.AppendFormat(APP_DATE_FORMAT, now.Year.ToString(), now.Month.ToString(), now.Day.ToString());
          sbNewName2.AppendFormat(APP_TIME_FORMAT, now.Hour.ToString(), now.Minute.ToString(), now.Second.ToString(), DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture));

          File.Move(FilePath, sbNewName2.ToString());
        }
      }
      catch (Exception)
      {
      }
      finally
      {
        // The lock is released before cleanup. Cleanup can call Log, which only enqueues, and that
        // message is written with the next block.
        privateMakeFileStream();

        privateUnlock();

        privateCleanupOldFiles();
      }
    }

    /// <summary>
    /// Opens in append mode, so existing content survives a restart. On failure m_pLogFile keeps
    /// its previous value; a null value makes the worker skip writes.
    /// </summary>
    private void privateMakeFileStream()
    {
      try
      {
        m_pLogFile = new StreamWriter(FilePath, true);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// One loop pass handles one signal. Because AutoResetEvent merges repeated Sets, a single
    /// block can hold many messages. Block layout: start tag, time, "&lt;recordNumber&gt;", then
    /// "&lt;i&gt;" and the message for each queued entry, with i restarting at 0 in every block,
    /// and finally the end tag.
    /// </summary>
    private void privateLogWorkFunction()
    {
      while (true)
      {
        try
        {
          m_pLogEvent.WaitOne();

          System.String sTime = System.DateTime.Now.ToString();
          StringBuilder sbNewText = new StringBuilder(APP_BLOCK_START_TAG);
          sbNewText.Append(Environment.NewLine);
          sbNewText.Append(sTime);
          sbNewText.Append(Environment.NewLine);

          if (m_bLogRecordNumber)
          {
            sbNewText.Append(APP_OPENANGLE);
            sbNewText.Append(m_recordNumber++);
            sbNewText.Append(APP_CLOSEANGLE);
            sbNewText.Append(Environment.NewLine);
          }

          try
          {
            int index = 0;

            // pull everything out of the buffer...
            while (m_pLogDataQueue.Count > 0)
            {
              String sValue = m_pLogDataQueue.Dequeue();

              sbNewText.Append(APP_OPENANGLE);
              sbNewText.Append(index++);
              sbNewText.Append(APP_CLOSEANGLE);
              sbNewText.Append(Environment.NewLine);
              sbNewText.Append(sValue);
              sbNewText.Append(Environment.NewLine);
            }
          }
          catch
          {
          }

          sbNewText.Append(APP_BLOCK_END_TAG);
          sbNewText.Append(Environment.NewLine);

          if (privateNeedToRollover(sbNewText.Length))
          {
            privateRollover();
          }

          privateLock();

          if (m_pLogFile != null)
          {
            m_pLogFile.Write(sbNewText.ToString());
            m_pLogFile.Flush();
          }

          privateUnlock();

          // The check comes after the write, so the block triggered by Destroy's signal is flushed
          // before Destroy is released.
          if (m_bTerminating)
          {
            m_pLogTerminateEvent.Set();
            break;
          }
        }
        catch (Exception)
        {
        }
      }
    }

    private void privateEnqueue(string a_pText)
    {
      StringBuilder sbLogData=new StringBuilder();
      string sQueueData = null;

      if (m_bLogTime)
      {
        sbLogData.Append(DateTime.Now.ToString());
        sbLogData.Append(APP_SEPARATOR);
      }

      sbLogData.Append(a_pText);
      sQueueData = sbLogData.ToString();

      m_pLogDataQueue.Enqueue(sQueueData);

      m_pLogEvent.Set();
    }

    /// <summary>
    /// Monitor is reentrant, so nested locking on the same thread does not deadlock. Every
    /// privateLock must be paired with privateUnlock on the same thread.
    /// </summary>
    private void privateLock()
    {
      Monitor.Enter( this );
    }

    private void privateUnlock()
    {
      Monitor.Exit( this );
    }

    /// <summary>
    /// Prunes the log directory so that at most about 21 matching files remain. Example: 25 files
    /// are found; the live file is skipped and the other 24 are sorted by last write time; then
    /// 25−21 = 4 of the oldest are deleted.
    /// </summary>
    private void privateCleanupOldFiles()
    {
      try
      {
        // Empty, so the search pattern is exactly the log name.
        string sExtension = "";

        StringBuilder sbStartPath = new StringBuilder( m_pLogPath );
        sbStartPath.Append( Path.DirectorySeparatorChar );

        StringBuilder sbFullPath = new StringBuilder(sbStartPath.ToString());
        sbFullPath.Append( m_pLogName );

        StringBuilder sbPartialPath = new StringBuilder( m_pLogName );
        sbPartialPath.Append( sExtension );

        string currentFileName = sbFullPath.ToString();
        string searchString = sbPartialPath.ToString();

        string[] dirEntries = Directory.GetFiles(sbStartPath.ToString(), searchString);

        SortedList dirSortedList = new SortedList();

        int totalFileCount = dirEntries.Length;

        if (totalFileCount > 21)
        {
          for (int i = 0; i < totalFileCount; i++)
          {
            if (currentFileName.Equals(dirEntries[i]))
            {
              continue;
            }

            try
            {
              string sElem = dirEntries[i].ToString();
              DateTime writeTime = System.IO.File.GetLastWriteTime(sElem);

              // SortedList keys must be unique. A second file with an identical write time throws
              // here, and that file is left out of deletion.
              dirSortedList.Add(writeTime, sElem);
            }
            catch (Exception)
            {
            }
          }

          // delete until down to 21...

          IDictionaryEnumerator dirSortedListEnum = dirSortedList.GetEnumerator();

          // The loop stops when either the deletion count reaches zero or the sorted entries run
          // out, whichever comes first.
          for (int i = (totalFileCount-21); ((dirSortedListEnum.MoveNext() == true) && (i > 0)); i--)
          {
            try
            {
              File.Delete(dirSortedListEnum.Value.ToString());
            }
            catch (Exception e)
            {
              StringBuilder sbNewMsg = new StringBuilder("Could not cleanup old file ");
              sbNewMsg.Append(dirSortedListEnum.Value);
              sbNewMsg.Append(Environment.NewLine);
              sbNewMsg.Append(e);

              Log(sbNewMsg.ToString());
            }
          }
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Repeated calls while initialized return Ok and change nothing. The size limit is fixed at 64
    /// KiB (65,536) and the directory at C:\Temp. Any exception leaves m_bInitialized false and
    /// returns Error.
    /// </summary>
    public TStatus Initialize(string a_pLogName)
    {
      TStatus tStatus = TStatus.Error;

      if (m_bInitialized)
      {
        tStatus = TStatus.Ok;
      }
      else
      {
        try
        {
          m_pLogEvent = new AutoResetEvent( false );
          m_pLogTerminateEvent = new AutoResetEvent( false );

          m_sizeLimit = (1024 * 64);

          m_pLogPath = "C:\\Temp";
          m_pLogName = a_pLogName;

          privateMakeFileStream();

          m_pLogDataQueue = new Queue<string>();

          m_pLogThread = TThreadManager.CreateThread();
          m_pLogThread.Initialize( GetType().ToString(), new ThreadStart( privateLogWorkFunction ), false );

          m_bInitialized = true;
          tStatus = TStatus.Ok;
        }
        catch (Exception)
        {
        }
      }

      return tStatus;
    }

    /// <summary>
    /// Order matters. Set the flag, signal the worker, and block until it confirms its final write;
    /// only then close the file and events. Closing them earlier would lose queued text or break
    /// the worker's wait. Calling Destroy on an uninitialized log returns Ok.
    /// </summary>
    public TStatus Destroy()
    {
      TStatus tStatus = TStatus.Error;

      if (m_bInitialized == false)
      {
        tStatus = TStatus.Ok;
      }
      else
      {
        m_bTerminating = true;

        // signal log thread to empty queue into the file
        m_pLogEvent.Set();

        // wait until logging thread shuts down...
        m_pLogTerminateEvent.WaitOne();

        // close log file
        m_pLogFile.Close();

        TThreadManager.DestroyThread(m_pLogThread);

        m_bInitialized = false;
        tStatus = TStatus.Ok;

        // null out the others so that they may be garbage collected...
        m_pLogEvent.Close();
        m_pLogEvent = null;

        m_pLogTerminateEvent.Close();
        m_pLogTerminateEvent = null;

        m_pLogDataQueue.Clear();
        m_pLogDataQueue = null;
      }
      return ( tStatus );
    }

    /// <summary>
    /// Record numbers, timestamps and size-based rollover are all enabled by default; no member
    /// shown here turns them off.
    /// </summary>
    public TLog()
    {
      m_bLogRecordNumber = true;
      m_bLogTime = true;
      m_bRollover = true;
    }

    #region IDisposable Members

    public void Dispose()
    {
      Destroy();
    }

    #endregion
  } // class TLog
}
