using System.Xml.Serialization;

namespace Melremex.TTU.TTUFramework.WirelessSensors
{
  /// <summary>
  /// Values for the battery fields in the wireless sensors
  /// </summary>
  public enum BatteryStates
  {
    /// <summary>
    /// The value of each state is a percentage from 100 down to 10, so states can be compared by
    /// number.
    /// </summary>
    Excellent = 100,
    Good = 75,
    Fair = 50,
    Poor = 25,
    Replace = 10
  }

  /// <summary>
  /// Values for the signal strength fields in the wireless sensors
  /// </summary>
  public enum SignalStrengthStates
  {
    /// <summary>
    /// Percentages; Weak at 46 is the lowest named state.
    /// </summary>
    Good = 100,
    Fair = 82,
    Weak = 46

  }

  /// <summary>
  /// Values for the fan mode fields in the wireless sensors
  /// </summary>
  public enum FanModeStates
  {
    /// <summary>
    /// No values are given, so members count from zero in the order listed; inserting one shifts
    /// the rest.
    /// </summary>
    Auto,
    Off,
    Low,
    Medium,
    High
  }

  /// <summary>
  /// Values for the system mode fields in the wireless sensors
  /// </summary>
  public enum SystemModeStates
  {
    Off,
    Auto,
    Cooling,
    Heating,
    EmergencyHeat

  }
}
