/*
 * Holds the MS/TP link settings read from a composite smart value and writes baud-rate edits back
 * into it. Assigning BacnetMstpSV records the instance href and copies the enabled flag, address,
 * network number, baud rate, max masters and max info frames. Only BaudRate writes back, and only
 * when the baudRate constituent exists, which sets IsDirty.
 */
namespace Melremex.TTU.Data.Config
{
   using TMetadata;
   using TObjectModel.TObjectMgr;

   internal class BacnetMstpConfig : IBacnetMstpConfig
   {
      private TSmartValue m_BacnetMstpSV;
      private int m_BaudRate;

      #region Implementation of IBacnetMstpConfig

      public string Href { get; private set; }

      public bool Enabled { get; private set; }

      public int Address { get; private set; }

      public int NetworkNumber { get; private set; }

      public int BaudRate
      {
         get { return m_BaudRate; }
         set
         {
            m_BaudRate = value;
            // The rate is stored locally even when there is no smart value to write into.
            UpdateBaudRate();
         }
      }

      public int MaxMasters { get; private set; }


      public int MaxInfoframs { get; internal set; }

      public bool IsDirty { get; internal set; }
      #endregion

      public TSmartValue BacnetMstpSV
      {
         get { return m_BacnetMstpSV; }
         internal set
         {
            m_BacnetMstpSV = value;
            // Every assignment reloads all fields; a null value leaves them unchanged.
            Update();
         }
      }

      private void Update()
      {
         if (m_BacnetMstpSV != null)
         {
            Href = m_BacnetMstpSV.InstanceMetadata.Href;
            // These constituents are indexed without a Contains check, so each of these keys must
            // be present in the smart value.
            Enabled = (bool)m_BacnetMstpSV.ConstituantSmartValues["enabled"].GetValue();
            Address = (int)m_BacnetMstpSV.ConstituantSmartValues["address"].GetValue();
            NetworkNumber = (int)m_BacnetMstpSV.ConstituantSmartValues["networkNumber"].GetValue();
            // Assigns the backing field so loading doesn't write the rate back and set IsDirty.
            m_BaudRate = (int)m_BacnetMstpSV.ConstituantSmartValues["baudRate"].GetValue();
            MaxMasters = (int)m_BacnetMstpSV.ConstituantSmartValues["maxMasters"].GetValue();
            MaxInfoframs = (int)m_BacnetMstpSV.ConstituantSmartValues["maxInfoFrames"].GetValue();
         }
      }

      private void UpdateBaudRate()
      {
         if ((m_BacnetMstpSV != null) && (m_BacnetMstpSV.ConstituantSmartValues.Contains("baudRate")))
         {
            m_BacnetMstpSV.ConstituantSmartValues["baudRate"].SetValue(m_BaudRate);
            IsDirty = true;
         }
      }
   }
}
