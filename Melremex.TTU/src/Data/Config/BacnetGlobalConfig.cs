/*
 * Mirrors the global BACnet settings held in a composite smart value as plain properties, and
 * writes edits back into it. Assigning BacnetGlobalSV copies each constituent that exists into the
 * cached fields and properties. Setting DeviceID, ApduRetries or Name stores the value locally and
 * then writes it into the matching constituent, marking IsDirty. The smart value is the shared
 * state: an edit made while it is null, or while it lacks that constituent, stays only in the
 * local field and leaves IsDirty unchanged.
 */
namespace Melremex.TTU.Data.Config
{
   using System;
   using TMetadata;
   using TObjectModel.TObjectMgr;

   internal class BacnetGlobalConfig : IBacnetGlobalConfig
   {
      private int? m_deviceId;
      private string m_name;
      private int m_apduRetiers;

      private TSmartValue m_BacnetGlobalSV;

      /// <summary>
      /// Set by UpdateName once a name has been written into the smart value; nothing in this class
      /// clears it.
      /// </summary>
      internal bool NameChanged { get; private set; }


      #region Implementation of IBacnetGlobalConfig

      public string DeviceID
      {
         get
         {
            // An unparsed or cleared ID is held as null and shows as an empty string, which
            // UpdateDeviceID treats as uninitialized.
            return m_deviceId.HasValue ? m_deviceId.Value.ToString() : string.Empty;
         }
         set
         {
            int dummy;

            // Any text that isn't a whole int, such as "abc", "" or null, clears the ID rather
            // than throwing; "1200" stores 1200.
            if (int.TryParse(value, out dummy))
            {
               m_deviceId = dummy;
            }
            else
            {
               m_deviceId = null;
            }
            UpdateDeviceID();
         }
      }

      public int SegmentTimeout { get; private set; }

      public int ApduTimeout { get; private set; }

      public int ApduRetries
      {
         get { return m_apduRetiers; }
         set
         {
            m_apduRetiers = value;
            // Written back only if the smart value has an apduRetries constituent; otherwise the
            // new count lives only in this object.
            UpdateApduRetries();
         }
      }

      public string Name
      {
         get { return m_name; }
         set
         {
            m_name = value;
            UpdateName();
         }
      }

      public string Description { get; private set; }

      public string Location { get; private set; }

      public string ProfileName { get; private set; }

      public bool IsDirty { get; internal set; }
      #endregion

      internal TSmartValue BacnetGlobalSV
      {
         get { return m_BacnetGlobalSV; }
         set
         {
            m_BacnetGlobalSV = value;
            // Replacing the smart value reloads the cached properties from it but does not mark
            // the object dirty.
            Update();
         }
      }

      private void Update()
      {
         // With no smart value the cached values are left as they were.
         if (m_BacnetGlobalSV == null) {return;}
         // Each constituent is optional: a missing one leaves its property at its previous or
         // default value.
         if (m_BacnetGlobalSV.ConstituantSmartValues.Contains("deviceId"))
         {
            TSmartValue deviceID = m_BacnetGlobalSV.ConstituantSmartValues["deviceId"];
            // An uninitialized device ID is read as null, so the cast to int is not attempted in
            // that state.
            m_deviceId = (deviceID.State == TSmartValue.TPropertyStatus.Uninitialized) ? (int?)null : (int)deviceID.GetValue();
         }
         if (m_BacnetGlobalSV.ConstituantSmartValues.Contains("segmentTimeout"))
         {
            SegmentTimeout = (int)m_BacnetGlobalSV.ConstituantSmartValues["segmentTimeout"].GetValue();
         }
         if (m_BacnetGlobalSV.ConstituantSmartValues.Contains("apduTimeout"))
         {
            ApduTimeout = (int)m_BacnetGlobalSV.ConstituantSmartValues["apduTimeout"].GetValue();
         }
         if (m_BacnetGlobalSV.ConstituantSmartValues.Contains("apduRetries"))
         {
            // Writes the backing field, not ApduRetries, so loading doesn't write the value
            // straight back and set IsDirty.
            m_apduRetiers = (int)m_BacnetGlobalSV.ConstituantSmartValues["apduRetries"].GetValue();
         }
         if (m_BacnetGlobalSV.ConstituantSmartValues.Contains("name"))
         {
            // Uses the field rather than Name so a load doesn't set NameChanged or IsDirty.
            m_name = (string)m_BacnetGlobalSV.ConstituantSmartValues["name"].GetValue();
         }
         if (m_BacnetGlobalSV.ConstituantSmartValues.Contains("description"))
         {
            Description = (string)m_BacnetGlobalSV.ConstituantSmartValues["description"].GetValue();
         }
         if (m_BacnetGlobalSV.ConstituantSmartValues.Contains("location"))
         {
            Location = (string)m_BacnetGlobalSV.ConstituantSmartValues["location"].GetValue();
         }
         if (m_BacnetGlobalSV.ConstituantSmartValues.Contains("profileName"))
         {
            ProfileName = (string)m_BacnetGlobalSV.ConstituantSmartValues["profileName"].GetValue();
         }
      }

      private void UpdateDeviceID()
      {
         if ((m_BacnetGlobalSV == null) || (!m_BacnetGlobalSV.ConstituantSmartValues.Contains("deviceId")))
         {
            return;   
         }
         TSmartValue deviceID = m_BacnetGlobalSV.ConstituantSmartValues["deviceId"];
         // Reads back through the DeviceID getter, so an empty string here means the parsed ID is
         // null.
         if (string.IsNullOrEmpty(DeviceID))
         {
            // Clearing writes null and marks the constituent uninitialized, which Update reads
            // back as no ID.
            deviceID.SetValue(null);
            deviceID.State = TSmartValue.TPropertyStatus.Uninitialized;
         }
         else
         {
            // The getter's text round-trips the parsed int, e.g. stored 1200 gives "1200", which
            // converts back to 1200.
            deviceID.SetValue(Convert.ToInt32(DeviceID));
         }

         IsDirty = true;
      }

      private void UpdateName()
      {
         if ((m_BacnetGlobalSV == null) || (!m_BacnetGlobalSV.ConstituantSmartValues.Contains("name")))
         {
            return;
         }
         TSmartValue nameSV = m_BacnetGlobalSV.ConstituantSmartValues["name"];

         nameSV.SetValue(Name);

         IsDirty = true;
         NameChanged = true;
      }

      private void UpdateApduRetries()
      {
         if ((m_BacnetGlobalSV == null) || (!m_BacnetGlobalSV.ConstituantSmartValues.Contains("apduRetries")))
         {
            return;
         }
         TSmartValue apduRetries = m_BacnetGlobalSV.ConstituantSmartValues["apduRetries"];

         apduRetries.SetValue(ApduRetries);

         IsDirty = true;
      }
   }
}
