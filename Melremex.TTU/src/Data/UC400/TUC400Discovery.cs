/*
 * Runs device discovery over the MS/TP link with APDU retries turned off while it runs. Start
 * captures the device's config before the base run. Prepare fails when the link is disabled,
 * remembers a nonzero retry count and saves 0, and derives the timeout from the APDU timeout.
 * Finish restores and saves the remembered count.
 */
namespace Melremex.TTU.Data.UC400
{
   using System;
   using Melremex.TTU.Data.Config;

   internal class TUC400Discovery : TDiscovery
   {
      /// <summary>
      /// Zero means there is nothing to restore; a device already at 0 retries is left alone.
      /// </summary>
      private int cacheApduRetries = 0;
      private readonly IPointDevice m_pointDeviceParent;
      private IConfig m_parentConfig;

      public TUC400Discovery(IPointDevice a_ParentDevice)
         : base(a_ParentDevice)
      {
         if (a_ParentDevice == null)
         {
            throw new ArgumentNullException("a_ParentDevice");
         }
         this.m_pointDeviceParent = a_ParentDevice;
      }

      public override void Start(System.ComponentModel.BackgroundWorker a_BgWorker, System.ComponentModel.DoWorkEventArgs a_DoArgs)
      {
         // Taken at each start, so a config replaced on the device between runs is picked up.
         this.m_parentConfig = this.m_pointDeviceParent.Config;
         base.Start(a_BgWorker, a_DoArgs);
      }

      protected override void Prepare()
      {
         SetProgress(string.Empty, 0);
         if ((this.m_parentConfig != null) && (this.m_parentConfig.BacnetMstp != null))
         {
            if (!this.m_parentConfig.BacnetMstp.Enabled)
            {
               throw new DiscoveryException("MS/TP link not enabled");
            }
            if (this.m_parentConfig.BacnetGlobal.ApduRetries != 0)
            {
               cacheApduRetries = this.m_parentConfig.BacnetGlobal.ApduRetries;
               this.m_parentConfig.BacnetGlobal.ApduRetries = 0;
               // The zero retry count reaches the device at once through the full config save.
               this.m_parentConfig.Save();
            }
            // The wait is the APDU timeout plus 5000, e.g. 3000 gives 8000, in the same units as
            // ApduTimeout.
            timeout = this.m_parentConfig.BacnetGlobal.ApduTimeout + 5000;
            currentDeviceRotary = (int)this.m_pointDeviceParent.About.RotarySettings.Value;
         }
      }

      protected override void Finish()
      {
         if (!cancelDiscovery)
         {
            SetProgress("Finishing the discovery process", 100);
         }
         // Restores even after a cancelled run; the count is reset so a second Finish doesn't save
         // again.
         if (cacheApduRetries != 0)
         {
            this.m_parentConfig.BacnetGlobal.ApduRetries = cacheApduRetries;
            this.m_parentConfig.Save();
            cacheApduRetries = 0;
         }
         // Clears the per-run state: the cancel flag and the worker references.
         cancelDiscovery = false;
         m_BgWorker = null;
         m_DoArgs = null;
      }
   }
}
