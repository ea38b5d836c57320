namespace Melremex.TTU.Data.Config
{
   using System;

   using OPSupport;

   using TMetadata;

   using TObjectModel.TObjectMgr;

   internal delegate void TimeConfigEventHandler(TimeConfigEventArgs e);

   /// <summary>
   /// EventDone starts true. A handler sets it false to report failure.
   /// </summary>
   internal class TimeConfigEventArgs: EventArgs
   {
      public TimeConfigEventType EventType { get; internal set; }
      public TimeConfig TimeConfig { get; internal set; }
      public bool EventDone { get; internal set; }
      public TimeConfigEventArgs(TimeConfigEventType a_EventType, TimeConfig a_TimeConfig)
      {
         EventType = a_EventType;
         TimeConfig = a_TimeConfig;
         EventDone = true;
      }
   }

   /// <summary>
   /// Time settings are read and saved through TimeConfigEvent. The handler fills TimeSV, and
   /// Update copies its fields out.
   /// </summary>
   internal class TimeConfig : ITimeConfig
   {
      private DateTime m_CurrentTime;

      /// <summary>
      /// Time smart value
      /// </summary>
      internal TSmartValue m_TimeSV;

      /// <summary>
      /// Occurs when a Time Event needs to be processed.
      /// </summary>
      internal event TimeConfigEventHandler TimeConfigEvent;

      #region Implementation of ITimeConfig

      /// <summary>
      /// Gets or sets the time zone.
      /// </summary>
      public virtual string TimeZone { get; set; }

      /// <summary>
      /// Gets the NTP server.
      /// </summary>
      /// <value>
      /// The NTP server.
      /// </value>
      public string NTPServer { get; protected set; }

      /// <summary>
      /// Gets or sets an indication of whether the configuration as been changed.
      /// </summary>
      internal bool IsDirty { get; set; }

      /// <summary>
      /// Gets or sets the time smart value.
      /// </summary>
      /// <value>
      /// The time smart value.
      /// </value>
      internal TSmartValue TimeSV
      {
         get
         {
            return m_TimeSV;
         }
         set
         {
            m_TimeSV = value;
            Update();
         }
      }

      /// <summary>
      /// Gets the current base time.
      /// </summary>
      /// <returns></returns>
      protected DateTime GetCurrentTime()
      {
         return m_CurrentTime;
      }

      /// <summary>
      /// Sets the current base time.
      /// </summary>
      /// <param name="currentTime">The base time.</param>
      protected void SetCurrentTime(DateTime currentTime)
      {
         m_CurrentTime = currentTime;
      }

      /// <summary>
      /// Refreshes the property value from the device.
      /// </summary>
      public DateTime CurrentTime
      {
         get
         {
            // Each read asks the handler to refresh from the device first. With no subscriber, the
            // cached time is returned.
            if (TimeConfigEvent != null)
            {
               TimeConfigEvent(new TimeConfigEventArgs(TimeConfigEventType.UpdateCurrentTime, this));
            }
            return GetCurrentTime();
         }
         set
         {
            SetCurrentTime(value);
            // Assumes TimeSV is set and has a "currentTime" entry. Otherwise the setter throws.
            m_TimeSV.ConstituantSmartValues["currentTime"].SetValue(value);
            IsDirty = true;
         }
      }

      /// <summary>
      /// Raises the Time Configuration event.
      /// </summary>
      /// <param name="e">The timeconfigeventargs</param>
      protected virtual void OnTimeConfigChanged(TimeConfigEventArgs e)
      {
         if (TimeConfigEvent != null)
         {
            TimeConfigEvent(e);
         }
      }

      protected virtual void Update()
      {
         // All three keys must exist in the time smart value, or Update throws.
         SetCurrentTime((DateTime)m_TimeSV.ConstituantSmartValues["currentTime"].GetValue());
         NTPServer = (string)TimeSV.ConstituantSmartValues["ntpServer"].GetValue();
         TimeZone = (string)m_TimeSV.ConstituantSmartValues["timeZone"].GetValue();		
      }
      #endregion

      #region Implementation of IConfigurable

      /// <summary>
      /// With no subscriber the save does nothing and reports success. IsDirty is not cleared here.
      /// </summary>
      public bool Save()
      {
         var eventArg = new TimeConfigEventArgs(TimeConfigEventType.SaveCurrentTime, this);
         if (TimeConfigEvent != null)
         {
            TimeConfigEvent(eventArg);
         }
         return eventArg.EventDone;
      }
      #endregion
   }
}
