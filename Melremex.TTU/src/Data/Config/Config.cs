/*
 * Gathers a point device's configuration (BACnet global and MS/TP settings, time settings and
 * dimensions) and moves it between the device and these objects. The constructor picks the source
 * by connection type. COM and file connections take dimensions from the points configuration file.
 * Other connections read through an AppConfiguration aimed at the device URI, with retries, and
 * serve the time config's event requests. Edits set IsDirty on the wrapper objects; Save hands
 * dirty smart values to AppConfiguration, writes once, then reloads the wrappers from the result
 * and clears the flags.
 */
namespace Melremex.TTU.Data.Config
{
   using System;
   using System.Collections.Generic;
   using System.Threading;

   using OPSupport;
   using OPSupport.App;

   using TObjectModel.TObjectMgr;
   using TOPBase;
   using TDimension = OPSupport.TDimension;

   internal delegate void DeviceDimensionChangedHandler();

   /// <summary>
   /// Configuration of a point device. COM and file devices load dimensions from a points file,
   /// and other devices read and save through AppConfiguration at the device URI.
   /// </summary>
   internal class TConfig : IConfig
   {
      #region private data
      private readonly AppConfiguration m_AppConfiguration;
      private readonly IPointDevice m_ParentDevice;
      private BacnetMstpConfig m_BacnetMstp;
      /// <summary>
      /// Created on the first read of ApplicableBaudRates and reused afterwards, so every caller
      /// gets the same list instance.
      /// </summary>
      private List<int> m_applicableBaudRates;

      private readonly TimeConfig m_TimeConfig;
      private BacnetGlobalConfig m_BacnetGlobal;
      #endregion
      /// <summary>
      /// Raised after dimensions are loaded from the points file and after a successful save that
      /// included dirty dimensions.
      /// </summary>
      internal event DeviceDimensionChangedHandler DeviceDimensoinsChanged;

      public List<IDimension> Dimensions
      {
         get; set;
      }

      public IBacnetGlobalConfig BacnetGlobal
      {
         // Until a successful device read sets m_BacnetGlobal, each read returns a new object with
         // no smart value, so setting its properties writes nothing to the device.
         get { return m_BacnetGlobal ?? new BacnetGlobalConfig(); }
      }

      public IBacnetMstpConfig BacnetMstp
      {
         // Same fallback as BacnetGlobal: a new detached object on each read until the device has
         // been read.
         get { return m_BacnetMstp ?? new BacnetMstpConfig(); }
      }

      public ITimeConfig Time
      {
         get { return m_TimeConfig; }
      }

      public TBASCommStatus BASCommunicationStatus
      {
         get
         {
            // Read from the device on every access, not cached.
            TSmartValue statusVal = m_AppConfiguration.GetCommStatus();

            TBASCommStatus returnStatus = TBASCommStatus.Unknown;

            if (statusVal != null)
            {
               object value = statusVal.GetValue();

               try
               {
                   // A value that isn't a boxed TBASCommStatus, including null, throws on the
                   // unboxing cast and is reported as Unknown.
                   returnStatus = (TBASCommStatus) value;
               }
               catch (Exception)
               {
                  returnStatus = TBASCommStatus.Unknown;
               }
            }

            return returnStatus;
         }
      }

      /// <summary>
      /// Provides the list of applicable baud rates available in MS/TP controller
      /// </summary>
      public List<int> ApplicableBaudRates
      {
         get
         {
            if (m_applicableBaudRates == null)
            {
               m_applicableBaudRates = new List<int>(new[]{9600, 19200, 38400, 76800 });
            }
            return m_applicableBaudRates;
         }
      }

      public TConfig(IPointDevice a_PointDevice)
      {
         if (a_PointDevice == null)
         {
            throw new ArgumentNullException("a_PointDevice");
         }
         m_ParentDevice = a_PointDevice;

         // Construction failures are only written to the console. On a COM or file connection the
         // time config and AppConfiguration stay null.
         try
         {
            // Only COM and file connections skip the device read; every other connection type goes
            // through AppConfiguration.
            if (a_PointDevice.ConnectionInfo.ConnectionType.Equals(ConnectionType.COM) || a_PointDevice.ConnectionInfo.ConnectionType.Equals(ConnectionType.File))
            {
               UpdateConfigFromFile();
            }
            else
            {
               m_AppConfiguration = new AppConfiguration
                                       {
                                            ServerAddress = m_ParentDevice.ConnectionInfo.DeviceURI.ToString()
                                       };
               if ((m_ParentDevice.DeviceType == DeviceType.UC400MSTP) || (m_ParentDevice.DeviceType == DeviceType.UC400PeerToPeer))
               {
                  // These two device types get a max-info-frames value of 10 set before the first
                  // read.
                  m_AppConfiguration.MaxInfoFramesValue = 10;
               }

               // The first device read, with its retries, runs before the time config is attached.
               UpdateConfigFromDevice();

               m_TimeConfig = (TimeConfig)m_ParentDevice.GetTimeConfigInstance();
               // TimeConfig's current-time reads and saves are carried out by the handler below.
               m_TimeConfig.TimeConfigEvent += TimeConfig_TimeConfigEvent;
            }
         }
         catch (Exception exception)
         {
            Console.WriteLine(exception.Message);
         }
      }

      /// <summary>
      /// Services TimeConfig's requests against the device. An update reads the clock and, on
      /// success, reassigns TimeSV so TimeConfig reloads its fields; on failure the old values
      /// remain. A save copies TimeSV into AppConfiguration, writes it, and reports failure through
      /// e.EventDone, which TimeConfig.Save returns.
      /// </summary>
      private void TimeConfig_TimeConfigEvent(TimeConfigEventArgs e)
      {
         switch (e.EventType)
         {
            case TimeConfigEventType.UpdateCurrentTime:
               if (m_AppConfiguration.ReadCurrentTime().Equals(TStatus.OK))
               {
                  m_TimeConfig.TimeSV = m_AppConfiguration.Time;
               }
               break;
            case TimeConfigEventType.SaveCurrentTime:
               TSmartValue timeSV = m_TimeConfig.TimeSV;
               if (timeSV != null)
               {
                  m_AppConfiguration.Time = timeSV;
                  // Devices whose product name equals this literal are saved with
                  // SaveUCTimeConfig; all others use SaveCurrentTime.
                  if (m_ParentDevice.About.ProductName.Value.ToString() == "UC600")
                  {
                     if (m_AppConfiguration.SaveUCTimeConfig().Equals(TStatus.OK))
                     {
                        m_TimeConfig.TimeSV = m_AppConfiguration.Time;
                     }
                     else
                     {
                        // Clearing EventDone is the only failure signal, since TimeConfigEventArgs
                        // starts it as true.
                        e.EventDone = false;
                     }
                  }
                  else if (m_AppConfiguration.SaveCurrentTime().Equals(TStatus.OK))
                  {
                     m_TimeConfig.TimeSV = m_AppConfiguration.Time;
                  }
                  else
                  {
                     e.EventDone = false;
                  }
               }
               break;
            default:
               break;
         }
      }

      /// <summary>
      /// Refreshes configuration data from Device.
      /// </summary>
      public void Refresh()
      {
         // Only a COM connection skips the reload; when the read succeeds the wrappers and
         // Dimensions are replaced.
         if (!m_ParentDevice.ConnectionInfo.ConnectionType.Equals(ConnectionType.COM))
         {
            UpdateConfigFromDevice();
         }
      }

      /// <summary>
      /// Resets CDD Database
      /// </summary>
      /// <returns>true if succeeds, otherwise returns false</returns>
      internal bool ResetDb()
      {
         // A device without AppConfiguration (COM connection) counts as success.
         bool success = (m_AppConfiguration == null) || (m_AppConfiguration.ResetDb().Equals(TStatus.OK));

         if (success)
         {
            // A successful reset marks child discovery as needing to run again.
            m_ParentDevice.IsChildDiscoveryDone = false;
         }

         return success;
      }

      /// <summary>
      /// Sets a new DeviceId to the current instance of the Device
      /// </summary>
      /// <param name="a_DeviceId">A New DeviceId</param>
      /// <returns>True | False</returns>
      public bool SetDeviceID(string a_DeviceId)
      {
         try
         {
            // Before a successful device read there is no global config to edit, so the call fails
            // instead of writing to the detached fallback object.
            if (m_BacnetGlobal == null)
            {
               return false;
            }
            ((BacnetGlobalConfig)BacnetGlobal).DeviceID = a_DeviceId;
         }
         catch
         {
            // Any exception from the write, including one thrown by the smart value's SetValue, is
            // reported only as false.
            return false;
         }
         return true;
      }

      /// <summary>
      /// Mirrors SetDeviceID: fails when no MS/TP config has been read, and any exception becomes
      /// false.
      /// </summary>
      public bool SetBaudRate(int a_BaudRate)
      {
         try
         {
            if (m_BacnetMstp == null)
            {
               return false;
            }
            ((BacnetMstpConfig)BacnetMstp).BaudRate = a_BaudRate;
         }
         catch
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Resets the DeviceId back to its original DeviceId
      /// </summary>
      /// <returns>True | False</returns>
      public bool ResetDeviceID()
      {
         // COM devices have nothing to reset on the device, so they report success.
         bool isDeviceIdReset = true;

         if (!m_ParentDevice.ConnectionInfo.ConnectionType.Equals(ConnectionType.COM))
         {
            if (m_AppConfiguration.ResetDeviceID().Equals(TStatus.OK))
            {
               // After the device resets its ID, the local ID is cleared: null parses to no value,
               // so the deviceId constituent is set uninitialized and the global config marked
               // dirty.
               SetDeviceID(null);
            }
            else
            {
               isDeviceIdReset = false;
            }
         }
         return isDeviceIdReset;
      }

      /// <summary>
      /// Persists all configuration changes to Device.
      /// </summary>
      /// <returns>true if succeeds, otherwise returns false</returns>
      public bool Save()
      {
         // Starts true so a save with nothing dirty succeeds without a device write.
         bool configSaved = true;

         try
         {
            // The time config saves through its own event path; a failure there stops the main
            // config write below.
            if (m_TimeConfig.IsDirty)
            {
               configSaved = m_TimeConfig.Save();
            }

            if (m_BacnetGlobal.IsDirty)
            {
               // Dirty smart values are handed to AppConfiguration first so one SaveConfig call
               // writes them together.
               m_AppConfiguration.BacnetGlobal = m_BacnetGlobal.BacnetGlobalSV;
            }

            if (m_BacnetMstp.IsDirty)
            {
               m_AppConfiguration.BacnetMstp = m_BacnetMstp.BacnetMstpSV;
            }

            bool isDimensonListChanged = false;

            // Here only whether any dimension is dirty is checked; that alone can trigger
            // SaveConfig.
            foreach (TDimension dimension in Dimensions)
            {
               if (dimension.IsDirty)
               {
                  isDimensonListChanged = true;
                  break;
               }
            }

            if (configSaved && ((m_BacnetGlobal.IsDirty || m_BacnetMstp.IsDirty) || isDimensonListChanged))
            {
               // Assignment, not comparison: configSaved takes the result of SaveConfig.
               if (configSaved = m_AppConfiguration.SaveConfig().Equals(TStatus.OK))
               {
                  m_BacnetGlobal.IsDirty = false;
                  // Reassigning the smart values reloads both wrappers from what AppConfiguration
                  // now holds; IsDirty is cleared first and the reload itself does not set it.
                  m_BacnetGlobal.BacnetGlobalSV = m_AppConfiguration.BacnetGlobal;
                  m_BacnetMstp.IsDirty = false;
                  m_BacnetMstp.BacnetMstpSV = m_AppConfiguration.BacnetMstp;
                  foreach (TDimension dimension in Dimensions)
                  {
                     dimension.IsDirty = false;
                  }
                  // Listeners hear of a dimension change only when a dimension was dirty and the
                  // write succeeded.
                  if (isDimensonListChanged && (DeviceDimensoinsChanged != null))
                  {
                     DeviceDimensoinsChanged();
                  }
               }
            }
         }
         catch (Exception)
         {
            // Any exception during the save turns into a false result.
            configSaved = false;
         }

         return configSaved;
      }

      internal bool SaveDimensions()
      {
         // Writes the dimensions alone, without the global, MS/TP or time settings.
         bool result = m_AppConfiguration.SaveDimensions().Equals(TStatus.OK);
         return result;
      }

      /// <summary>
      /// Reads the whole configuration and, on success, rebuilds both wrapper objects and the
      /// dimension list, then passes the dimensions to the device.
      /// </summary>
      private void UpdateConfigFromDevice()
      {
         // Get configuration smart values
         TStatus status = m_AppConfiguration.ReadConfig();
         if (status != TStatus.OK)
         {
            // Wait and retry just in case the device hasn't fully resumed operation.
            for (int index = 1; index < 4; index++)
            {
               Console.WriteLine("UpdateConfigFromDevice is going to retry reading the config.");
               // Waits grow by one second per try (1 s, 2 s, 3 s), so at most three retries and
               // six seconds of sleep follow the first failure.
               Thread.Sleep(1000 * index);
               status = m_AppConfiguration.ReadConfig();
               if (status.Equals(TStatus.OK))
               {
                  break;
               }
            }
         }
         // If every attempt fails, the previous wrappers and Dimensions are kept unchanged.
         if (status.Equals(TStatus.OK))
         {
            m_BacnetGlobal = new BacnetGlobalConfig
                                {
                                   BacnetGlobalSV = m_AppConfiguration.BacnetGlobal
                                };

            m_BacnetMstp = new BacnetMstpConfig
                              {
                                 BacnetMstpSV = m_AppConfiguration.BacnetMstp
                              };

            // A new list is built each time, so a reference held to the old Dimensions list is not
            // updated.
            Dimensions = new List<IDimension>();
            foreach (TSmartValue dimensionSV in m_AppConfiguration.Dimensions)
            {
               var dimension = new TDimension(dimensionSV);
               Dimensions.Add(dimension);
            }
            m_ParentDevice.SetAbsoluteDimensions(Dimensions);
         }
      }

      private void UpdateConfigFromFile()
      {
         IPointsConfigurationFile pointsConfigurationFile = m_ParentDevice.PointsConfigurationFile;
         // With a file name, the file is loaded only if it hasn't already produced dimensions;
         // without one, the default dimensions are used.
         if (!string.IsNullOrEmpty(pointsConfigurationFile.PointConfigFileName))
         {
            if ((pointsConfigurationFile.Dimensions == null) || (pointsConfigurationFile.Dimensions.Count == 0))
            {
               pointsConfigurationFile.Load();
            }
         }
         else
         {
            pointsConfigurationFile.LoadDefaultDimensions();
         }
         // Shares the file object's list rather than copying it.
         Dimensions = pointsConfigurationFile.Dimensions;
         if (DeviceDimensoinsChanged != null)
         {
            DeviceDimensoinsChanged();
         }
      }

      /// <summary>
      /// Builds a standalone AppConfiguration for the given address so the value can be sent
      /// without a TConfig instance.
      /// </summary>
      public static void UpdateMaxInfoFrames(string a_ServerAddress, int a_MaxInfoFrames)
      {
         var appConfig = new AppConfiguration
         {
             ServerAddress = a_ServerAddress,
             MaxInfoFramesValue = a_MaxInfoFrames
         };

         appConfig.UpdateMaxInfoFrames();
      }
   }
}
