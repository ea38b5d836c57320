 /*
  * Describes a device configuration: reference hardware and software numbers, minimum revisions,
  * indexed non-volatile data entries and per-point I/O descriptions.
  */
 using System.Collections.Generic;

 namespace Melremex.TTU.Data.IMC
 {
   public interface IIMCConfiguration
   {
     int RefHardwareNumber { get; }
     int RefSoftwareNumber { get; }
     int MinHardwareRevision { get; }
     int MinSoftwareRevision { get; }
     IList<IIMCDeviceIndex> NVData { get; }
     IList<IIMCIODescription> IODesciprion { get; }
   }
 }
