using System;
using System.Reflection;
using System.Configuration;
using System.Diagnostics;

namespace Functions.Utilities
{
    public static class Utilities_App
    {
        #region Private Properties
        private static string m_AppVersionFull;
        /// <summary>
        /// Major.minor prefix cut from the full version, for example "1.2".
        /// </summary>
        private static string m_AppVersionMajorMinor;
        private static string m_AppCopyright;
        #endregion // Private Properties

        #region Public Functions

        /// <summary>
        /// Launches an application.
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="fileName"></param>
        /// <param name="args"></param>
        public static void launchApp(string dir, string fileName, string args)
        {
            try
            {
                Process  proc;
                string myapp = String.Format(dir);
                proc = new Process();
                proc.StartInfo.WorkingDirectory = myapp;
                // FileName is resolved relative to the process's search rules, not to
                // WorkingDirectory; the working directory only becomes the started program's
                // current directory.
                proc.StartInfo.FileName = fileName;
                proc.StartInfo.Arguments = args;
                proc.StartInfo.CreateNoWindow = false;
                // The Process object is not returned, so the caller cannot wait on or stop the
                // program; a failed start is only logged.
                proc.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception Occurred :{0},{1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Launches an application.
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="fileName"></param>
        public static void launchApp(string dir, string fileName)
        {
            try
            {
                Process proc;
                string myapp = String.Format(dir);
                proc = new Process();
                proc.StartInfo.WorkingDirectory = myapp;
                proc.StartInfo.FileName = fileName;
                proc.StartInfo.CreateNoWindow = false;
                proc.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception Occurred :{0},{1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Launches an application and returns the Process object that was started.
        /// This allows the calling method to manage the process.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static Process launchAppGetProcess(string fileName)
        {
            Process aProcess = null;

            try
            {
                // Process.Start(string) returns null when no new process is started, for example
                // when an existing instance handles the file; a thrown error also leaves the
                // result null.
                aProcess = Process.Start(fileName);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception Occurred :{0},{1}", e.Message, e.StackTrace);
            }

            return aProcess;
        }

        /// <summary>
        /// Launches an application and returns the Process object that was started.
        /// This allows the calling method to manage the process.
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static Process launchAppGetProcess(string dir, string fileName)
        {
            Process aProcess = null;

            try
            {
                Process proc;
                string myapp = String.Format(dir);
                proc = new Process();
                proc.StartInfo.WorkingDirectory = myapp;
                proc.StartInfo.FileName = fileName;
                proc.StartInfo.CreateNoWindow = false;

                // Returns the process only when Start reports that a new process began; otherwise,
                // or after an exception, the result is null.
                if (proc.Start()) aProcess = proc;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception Occurred :{0},{1}", e.Message, e.StackTrace);
            }

            return aProcess;
        }


        public static bool IsInstanceRunning(String ProcessName)
        {
            try
            {
                // Matches the exact process name without the ".exe" extension, and includes the
                // calling process when its name matches.
                Process[] processes = Process.GetProcessesByName(ProcessName);

                // The loop returns on the first element, so the result is simply whether the array
                // is non-empty.
                foreach (Process process in processes)
                {
                    // already an instance of this process running, return true
                    return true;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return false;
        }

        public static bool IsProcessRunning(string name)
        {
            foreach (Process clsProcess in Process.GetProcesses())
            {
                // Contains is a case-sensitive substring test, so "note" also matches "notepad";
                // unlike IsInstanceRunning, nothing here is caught.
                if (clsProcess.ProcessName.Contains(name))
                {
                    return true;
                }
            }
            return false; //not found
        }

        public static void ClosesAllRunningInstances(String ProcessName)
        {
            try
            {
                Process[] AllProcs = Process.GetProcessesByName(ProcessName);

                foreach (Process proc in AllProcs)
                {
                    // CloseMainWindow only sends a close request to the main window; it does not
                    // kill the process, does nothing for processes without a main window, and its
                    // result is ignored.
                    proc.CloseMainWindow();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static string getPreferenceValueFromConfigFile(string thisKey)
        {
            string rslt = string.Empty;
            try
            {
                // Every key is visited. The match uses case-sensitive Equals, while the
                // AppSettings indexer itself ignores case. An absent key leaves the empty string.
                foreach (string key in ConfigurationManager.AppSettings)
                {
                    String value = ConfigurationManager.AppSettings[key];
                    if (key.Equals(thisKey)) rslt = value;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return rslt;
        }
        #endregion // Public Functions

        #region Public properties
        public static string AppVersion()
        {
            return AppVersion(false);
        }

        public static string AppVersionWithMajorMinor()
        {
            // Establish once on first access
            if (string.IsNullOrEmpty(m_AppVersionMajorMinor))
            {
                System.Reflection.Assembly appAssembly = System.Reflection.Assembly.GetEntryAssembly();
                m_AppVersionFull = appAssembly.GetName().Version.ToString();
                // Extract major and major.minor
                m_AppVersionMajorMinor = m_AppVersionFull.Substring(0,
                    m_AppVersionFull.IndexOf('.') + m_AppVersionFull.Substring(m_AppVersionFull.IndexOf('.') + 1).IndexOf('.') + 1);
            }
            // This method tests the major.minor field while AppVersion tests the full one; both
            // fill both fields.
            return m_AppVersionMajorMinor;
        }

        public static string AppVersion(bool bShortVersion)
        {
            if (string.IsNullOrEmpty(m_AppVersionFull))
            {
                System.Reflection.Assembly appAssembly = System.Reflection.Assembly.GetEntryAssembly();
                m_AppVersionFull = appAssembly.GetName().Version.ToString();
                // Extract major and major.minor
                m_AppVersionMajorMinor = m_AppVersionFull.Substring(0,
                    m_AppVersionFull.IndexOf('.') + m_AppVersionFull.Substring(m_AppVersionFull.IndexOf('.') + 1).IndexOf('.') + 1);
            }
            return bShortVersion ? m_AppVersionMajorMinor : m_AppVersionFull;
        }

        public static string AppCopyright // Application Copyright
        {
            get
            {
                if (string.IsNullOrEmpty(m_AppCopyright))
                {
                    System.Reflection.Assembly appAssembly = System.Reflection.Assembly.GetEntryAssembly();

                    if (appAssembly != null)
                    {
                        object[] customAttributes = appAssembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

                        if (customAttributes != null && customAttributes.Length > 0)
                        {
                            m_AppCopyright = ((AssemblyCopyrightAttribute)(customAttributes[0])).Copyright;
                        }
                        // Default it
                        if (string.IsNullOrEmpty(m_AppCopyright))
                        {
                            // Used when the attribute is missing or empty. When there is no entry
                            // assembly, the field stays null, null is returned, and the lookup
                            // runs again on the next call.
                            m_AppCopyright = "© Melremex. All Rights Reserved.";
                        }
                    }
                }
                return m_AppCopyright;
            }
        }
        #endregion // Public properties
    }
}
