/*
 * Wraps a point device's app point config for IMC work: it reports whether the device supports IMC
 * and forwards saving IMC device details to a named file.
 */
namespace Melremex.TTU.Data.IMC
{
   using System;

   using OPSupport;
   using OPSupport.App;
   using TMetadata;

   using TObjectModel.TObjectMgr;
   using TOPBase;

   public class TImc
   {
      private readonly TPointDevice m_parentDevice;

      public IAppPointConfig AppConfig { get; private set; }

      internal TImc(TPointDevice a_pointDevice)
      {
         m_parentDevice = a_pointDevice;
         // Captured once here, while SupportsIMC reads the device's current AppConfig each time.
         AppConfig = a_pointDevice.AppConfig;
      }

      public bool SupportsIMC
      {
         get
         {
            // A COM connection always counts as supported; otherwise the lobby must report support
            // and the device must list at least one IMC device reference.
            return m_parentDevice.ConnectionInfo.ConnectionType.Equals(ConnectionType.COM) ||
                      (m_parentDevice.EvoxLobby.IsIMCSupported &&
                      m_parentDevice.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList.Count > 0);
         }
      }

      public TStatus SaveImcDeviceDetailsToConfigFile(string a_fileName)
      {
         return AppConfig.SaveIMCDeviceDetailsToConfigFile(a_fileName, m_parentDevice);
      }
   }
}
