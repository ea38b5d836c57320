/*
 * Provides a process-wide logging front end. Per-module TraceSwitch levels filter output sent to
 * System.Diagnostics.Trace, and a "system log" goes either to a static external ILogger or to a
 * TLog file named System.log. Callers reach it through UniqueInstance, a lazily created singleton
 * guarded by the static m_pSyncRoot. Initialize must be called to create the file-backed log;
 * until then, and without an external logger, system-log messages are dropped. Destroy tears the
 * log down and clears the singleton so the next access builds a new one.
 */
namespace TOPBase.TLogMgr
{
  using System;
  using System.Collections.Generic;
  using TOPBase;
  using System.Diagnostics;
  using System.Text;
  using System.Threading;

  public sealed class TLogManager : IDisposable
  {
    private static string DEFAULT_SYSTEM_LOG_FILE_NAME = "System.log";

    // collection of registered Modules with their Possibly enabled TracingLevel
    private IDictionary<string, TraceSwitch> m_pModuleSwitchesTable = new Dictionary<string, TraceSwitch>();

    // the SYSTEM LOG of the entire process
    private TLog m_pSystemLog;

    // the private singleton unique object
    private static TLogManager m_pUniqueInstance;

    // the private synchronization root for thread-safety
    private static object m_pSyncRoot = new object();

    #region Private Construction

    /// <summary>
    /// Private, so UniqueInstance is the only way to obtain an instance.
    /// </summary>
    private TLogManager()
    {
    }

    #endregion

    /// <summary>
    /// Creates a TraceSwitch whose display name and description are both the module name.
    /// Registering the same name twice makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public TStatus Register(string a_pModuleName)
    {
      if (string.IsNullOrEmpty(a_pModuleName))
      {
        throw new ArgumentNullException( "a_pModuleName", "String must not be null or empty" );
      }

      lock (m_pModuleSwitchesTable)
      {
        m_pModuleSwitchesTable.Add(a_pModuleName, new TraceSwitch(a_pModuleName, a_pModuleName));
      }

      return TStatus.Ok;
    } // Register

    /// <summary>
    /// Plain messages are tagged as component "OPKernel" at Error level.
    /// </summary>
    public void WriteToSystemLog(string a_message)
    {
      WriteToSystemLog( "OPKernel", TraceLevel.Error, a_message);
    } // WriteToSystemLog

    /// <summary>
    /// Exceptions passed through this overload go out at Info level, not Error.
    /// </summary>
    public void WriteToSystemLog(Exception a_exception)
    {
      WriteToSystemLog( "OPKernel", TraceLevel.Info, a_exception);
    } // WriteToSystemLog

    /// <summary>
    /// Null messages are ignored. The external logger, when set, takes priority and the TLog
    /// receives nothing. Without it, component and level are not used, and the text goes to the
    /// file log unfiltered.
    /// </summary>
    public void WriteToSystemLog(string a_component, TraceLevel a_level, string a_message)
    {
      if (a_message != null)
      {
        lock (m_pSyncRoot)
        {
          // if an external logger is being used, then use that for logging...
          if (_externalLogger != null)
          {
            _externalLogger.LogIf(a_component, a_level, a_message);
            return;
          }
          else
          {
            if (m_pSystemLog != null)
            {
              m_pSystemLog.Log(a_message);
            }
          }
        }
      }
    } // WriteToSystemLog

    /// <summary>
    /// Unlike the string overload, this one formats the exception only on the TLog path; the
    /// external logger receives the Exception object itself.
    /// </summary>
    public void WriteToSystemLog(string a_component, TraceLevel a_level, Exception a_exception)
    {
      if (a_exception != null)
      {
        lock (m_pSyncRoot)
        {
          // if an external logger is being used, then use that for logging...
          if (_externalLogger != null)
          {
            _externalLogger.LogIf(a_component, a_level, a_exception);
            return;
          }
          else
          {
            if (m_pSystemLog != null)
            {
              m_pSystemLog.Log(privateFormatException(a_exception));
            }
          }
        }
      }
    } // WriteToSystemLog

    /// <summary>
    /// Output appears only if the module was registered, its switch is not Off, and the switch
    /// allows the requested level. Error and any other level, such as Off, fall to the default
    /// branch and depend on TraceError. Unregistered or null module names produce no output.
    /// </summary>
    public void WriteToTraceLog(string a_pModuleName, TraceLevel a_tTraceLevel, string a_pText)
    {
      TraceSwitch pTraceSwitch = null;
      bool bFound = false;

      if (a_pModuleName != null)
      {
        bFound = m_pModuleSwitchesTable.TryGetValue(a_pModuleName, out pTraceSwitch);
      }

      if ((bFound) && (pTraceSwitch.Level != TraceLevel.Off))
      {
        switch (a_tTraceLevel)
        {
          case TraceLevel.Info:
            {
              if (pTraceSwitch.TraceInfo)
              {
                Trace.WriteLine(a_pText);
              }

              break;
            }

          case TraceLevel.Verbose:
            {
              if (pTraceSwitch.TraceVerbose)
              {
                Trace.WriteLine(a_pText);
              }
              break;
            }

          case TraceLevel.Warning:
            {
              if (pTraceSwitch.TraceWarning)
              {
                Trace.WriteLine(a_pText);
              }
              break;
            }

          default:
            {
              if (pTraceSwitch.TraceError)
              {
                Trace.WriteLine(a_pText);
              }
              break;
            }
        }
      }
    } // WriteToTraceLog

    /// <summary>
    /// Formats first, so a null exception fails inside privateFormatException rather than being
    /// skipped.
    /// </summary>
    public void WriteToTraceLog(string a_pModuleName, TraceLevel a_tTraceLevel, Exception a_pException)
    {
      WriteToTraceLog(a_pModuleName, a_tTraceLevel, privateFormatException(a_pException) );
    } // WriteToTraceLog

    /// <summary>
    /// Creation happens inside the lock, so concurrent first calls share a single instance.
    /// </summary>
    public static TLogManager UniqueInstance
    {
      get
      {
        lock (m_pSyncRoot)
        {
          if (m_pUniqueInstance == null)
          {
            m_pUniqueInstance = new TLogManager();
          }
        }

        return m_pUniqueInstance;
      }
    } // UniqueInstance

    /// <summary>
    /// Each call builds a new TLog and replaces any earlier reference without destroying it. The
    /// result is Ok only when the TLog initialized.
    /// </summary>
    public TStatus Initialize()
    {
      TStatus tStatus = TStatus.Error;

      m_pSystemLog = new TLog();

      string sSystemLogName = DEFAULT_SYSTEM_LOG_FILE_NAME;

      if (sSystemLogName == null)
      {
        sSystemLogName = DEFAULT_SYSTEM_LOG_FILE_NAME;
      }

      if (m_pSystemLog.Initialize(sSystemLogName) == TStatus.Ok)
      {
        tStatus = TStatus.Ok;
      }

      return tStatus;
    } // Initialize

    /// <summary>
    /// After a successful teardown the singleton field is cleared, but this instance keeps its
    /// m_pSystemLog reference.
    /// </summary>
    public TStatus Destroy()
    {
      TStatus tStatus = TStatus.Error;

      lock (m_pSyncRoot)
      {
        if (m_pSystemLog != null)
        {
          if (m_pSystemLog.Destroy() == TStatus.Ok)
          {
            m_pUniqueInstance = null;

            tStatus = TStatus.Ok;
          }
        }
      }

      return tStatus;
    } // Destroy

    #region private

    /// <summary>
    /// Output is one value per line: the current thread's name, then message, source, target site
    /// and stack trace.
    /// </summary>
    private static string privateFormatException(Exception a_pException)
    {
      StringBuilder sbExceptionError = new StringBuilder(Thread.CurrentThread.Name);
      sbExceptionError.Append(Environment.NewLine);
      sbExceptionError.Append(a_pException.Message);
      sbExceptionError.Append(Environment.NewLine);
      sbExceptionError.Append(a_pException.Source);
      sbExceptionError.Append(Environment.NewLine);
      sbExceptionError.Append(a_pException.TargetSite);
      sbExceptionError.Append(Environment.NewLine);
      sbExceptionError.Append(a_pException.StackTrace);
      sbExceptionError.Append(Environment.NewLine);

      return sbExceptionError.ToString();
    } // privateFormatException

    #endregion
        
    /// <summary>
    /// Use this property to register an external logger to use
    /// for all WriteToSystemLog messages.
    /// </summary>
    public static ILogger Logger
    {
      get
      {
        return _externalLogger;
      }
      set
      {
        _externalLogger = value;
      }
    }

    /// <summary>
    /// Static, so it applies to every TLogManager instance and survives Destroy.
    /// </summary>
    private static ILogger _externalLogger;

    /// <summary>
    /// Builds "name - value", using "NULL" for a null value. The result is sent through the default
    /// overload, so it is logged at Error under "OPKernel".
    /// </summary>
    public static void LogStringInfo(string a_pVariableName, object a_pVariableValue)
    {
      StringBuilder sbNewMessage = new StringBuilder(a_pVariableName);
      sbNewMessage.Append(" - ");

      if (a_pVariableValue != null)
      {
        sbNewMessage.Append(a_pVariableValue.ToString());
      }
      else
      {
        sbNewMessage.Append("NULL");
      }

      TLogManager.UniqueInstance.WriteToSystemLog(sbNewMessage.ToString());
    }

    #region IDisposable Members

    /// <summary>
    /// Only disposes the file log; the singleton field and the external logger are left untouched.
    /// </summary>
    public void Dispose()
    {
      if (m_pSystemLog != null)
      {
        m_pSystemLog.Dispose();
      }
    }

    #endregion
  } // class TLogManager
}
