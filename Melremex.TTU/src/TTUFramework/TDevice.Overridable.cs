using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Melremex.TTU.Data;
using TOPBase;

namespace Melremex.TTU.TTUFramework
{
    internal partial class TDevice
    {
        /// <summary>
        /// The base device has no discovery; the controllers that discover children override it.
        /// </summary>
        public virtual IDiscovery Discovery
        {
            get { return null; }
        }

        /// <summary>
        /// The base device reports no firmware of its own; derived devices list theirs.
        /// </summary>
        public virtual Dictionary<string, string> CurrentDeviceFirmwareVersions()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Sends each file of the unzipped WTU package to the device, at the location
        /// GetLocationForFileTransfer gives its name. Stops at the first failure.
        /// </summary>
        protected virtual TStatus RestoreWTUFirmware(BackgroundWorker a_workerThread, DoWorkEventArgs a_evtArgs, string a_folderName)
        {
            TStatus l_Status = TStatus.FAIL;
            foreach (string l_filePath in Directory.GetFiles(a_folderName))
            {
                string l_fileName = Path.GetFileName(l_filePath);
                l_Status = TransferFile(l_filePath, l_fileName, GetLocationForFileTransfer(l_fileName), a_workerThread, a_evtArgs);
                if (l_Status != TStatus.OK)
                {
                    break;
                }
            }
            return l_Status;
        }
    }
}
