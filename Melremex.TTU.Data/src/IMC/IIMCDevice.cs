 /*
  * Read-only views of a device and its points: each device reports a rotary switch as a string, a
  * status and a list of points, and each point gives its analog, binary and raw values as strings.
  */
 using System.Collections.Generic;
 using System.ComponentModel;

 namespace Melremex.TTU.Data.IMC
 {

   public interface IIMCPoint
   {
     string AnalogValue { get; }
     string BinaryValue { get; }
     string RawValue { get; }      
   }

   public interface IIMCDevice
   {
     string RotarySwitch { get; }
     IMCStatus Status { get; }
     IList<IIMCPoint> Points { get; }   
   }

   /// <summary>
   /// Members take the implicit values 0 to 10 in declared order, and each DefaultValue attribute
   /// holds a short text form that differs from the member name, such as dupRotarySwitch for
   /// DuplicateRotarySwitchDetected.
   /// </summary>
   public enum IMCStatus
   {
     [DefaultValue("ok")]
     OK,
     [DefaultValue("commLoss")]
     CommLoss,
     [DefaultValue("newConfig")]
     NewConfiguration,
     [DefaultValue("hwMismatch")]
     HardwareMismatch,
     [DefaultValue("swMismatch")]
     SoftwareMismatch,
     [DefaultValue("hwVersion")]
     HardwareVersion,
     [DefaultValue("swVersion")]
     SoftwareVersion,
     [DefaultValue("nvDataMismatch")]
     NVDataMismatch,
     [DefaultValue("dupRotarySwitch")]
     DuplicateRotarySwitchDetected,
     [DefaultValue("extraDevice")]
     ExtraDevice,
     [DefaultValue("rotarySwitchNotFound")]
     RotarySwitchNotFound     
   };
 }
