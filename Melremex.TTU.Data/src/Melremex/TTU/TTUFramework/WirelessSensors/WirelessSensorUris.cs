using System.Collections.Generic;

namespace Melremex.TTU.TTUFramework.WirelessSensors
{
    /// <summary>
    /// <B>Description</B> <BR />
    /// This class defines static URIs to support wireless sensors
    /// </summary>
    public static class WirelessSensorUris
    {
        /// <summary>
        /// WCI System Mode enumerated URI
        /// </summary>
        public const string WCI_SystemMode_URI = "/wci/systemMode/";

        /// <summary>
        /// WCI Fan Mode enumerated URI
        /// </summary>
        public const string WCI_FanMode_URI = "/wci/fanMode/";

        /// <summary>
        /// WCI TOV Mode enumerated URI
        /// </summary>
        public const string WCI_TovMode_URI = "/wci/tovMode/";

        /// <summary>
        /// WCI AirFlowOverride enumerated URI
        /// </summary>
        public const string WCI_AirFlowOverride_URI = "/wci/airFlowOverride/";

        /// <summary>
        /// WCI Battery enumerated URI
        /// </summary>
        public const string WCI_Battery_URI = "/wci/battery/";

        /// <summary>
        /// WCI Signal Strength enumerated URI
        /// </summary>
        public const string WCI_SignalStrength_URI = "/wci/signalStrength/";

        /// <summary>
        /// WCI Space Temp analog URI
        /// </summary>
        public const string WCI_SpaceTemp_URI = "/wci/spaceTemp/";

        /// <summary>
        /// WCI Cool Setpoint analog URI
        /// </summary>
        public const string WCI_CoolSetPoint_URI = "/wci/coolSetpt/";

        /// <summary>
        /// WCI Heat Setpoint analog URI
        /// </summary>
        public const string WCI_HeatSetPoint_URI = "/wci/heatSetpt/";

        /// <summary>
        /// The analog wall/zone sensor URIs and frienlyNames that are to be exposed on the UI (expand as needed)
        /// </summary>
        public static Dictionary<string, string> AnalogZoneSensorURIs = new Dictionary<string, string>()
        {
            { "/evox/wci/spaceTemp/", "Space Temperature" },
            { "/evox/wci/coolSetpt/", "Cool Setpoint" },
            { "/evox/wci/heatSetpt/", "Heat Setpoint" }
        };

        /// <summary>
        /// The multi-state wall/zone sensor URIs and frienlyNames that are to be exposed on the UI (expand as needed).
        /// </summary>
        public static Dictionary<string, string> MultiStateZoneSensorURIs = new Dictionary<string, string>()
                                                            {
                                                                { "/evox/wci/systemMode/", "System Mode" },
                                                                { "/evox/wci/fanMode/", "Fan Mode" },
                                                                { "/evox/wci/tovMode/", "Timed Override Mode" },
                                                                { "/evox/wci/airFlowOverride/", "Air Flow Override" },
                                                                { "/evox/wci/battery/", "Battery Strength" },
                                                                { "/evox/wci/signalStrength/", "Signal Strength" }
                                                            };
    }
}
