 /*
  * Classifies I/O points by type and describes each point's number, service tool type, logical ID,
  * comm-loss time, primary and secondary dimensionality, and its two sets of linear points.
  */
 using System.ComponentModel;
 using OPSupport;

 namespace Melremex.TTU.Data.IMC
 {
   /// <summary>
   /// The primary members run from CountsIn = 0 to percentOut = 11 in declared order, and each has
   /// a DefaultValue text form.
   /// </summary>
   public enum IMCIOType
   {
     [DefaultValue("countsIn")]
     CountsIn,
     [DefaultValue("resistanceIn")]
     ResistanceIn,
     [DefaultValue("voltageIn")]
     VoltageIn,
     [DefaultValue("currentIn")]
     CurrentIn,
     [DefaultValue("binarySwitchIn")]
     BinarySwitchIn,
     [DefaultValue("binaryCounterIn")]
     BinaryCounterIn,
     [DefaultValue("temperatureIn")]
     TemperatureIn,  
     [DefaultValue("modeAndTempIn")]
     ModeTemperatureIn,
     [DefaultValue("binaryOut")]
     BinaryOut,
     [DefaultValue("voltageOut")]
     VoltageOut,
     [DefaultValue("currentOut")]
     currentOut,
     [DefaultValue("percentOut")]
     percentOut,

     /// <summary>
     /// The upper-case names are aliases with no attribute of their own, and several share one
     /// value; for example, BINARY_OUTPUT and PWM_BINARY_OUTPUT_AFQ both equal BinaryOut (8), so
     /// turning a number back into a name may give any of its names.
     /// </summary>
     BINARY_INPUT = BinarySwitchIn, BINARY_OUTPUT = BinaryOut, PWM_BINARY_OUTPUT_AFQ = BinaryOut,
     UI_RESISTIVE = ResistanceIn, GP_RESISTIVE = ResistanceIn, VDC_INPUT = VoltageIn,
     THERMTYPE = TemperatureIn, THERMTYPE_DYN = TemperatureIn, GP_THERMTYPE_DYN = TemperatureIn,
     PWM_PROPORTIONAL_OUTPUT = percentOut, PWM_TRISTATE_OUTPUT = percentOut
   }

   public interface IIMCIODescription
   {
     int PointNumber { get; }
     int ServiceToolType { get; }
     IMCIOType IOType { get; }
     int LogicalID { get; }
     int CommLossTime { get; }
     Dimensionality Dimensionality { get; }
     Dimensionality SecondaryDimension { get; }
     ILinearPoints LinearPoints { get; }
     ILinearPoints SecondaryPoints { get; }
   }


 }
