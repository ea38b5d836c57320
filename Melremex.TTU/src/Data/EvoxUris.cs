/*
 * Collects URI path prefixes for points, IMC data, hardware points, configuration, registry, trend
 * logs and equipment keys. All but EVOX_POINT_SUMMARY end with a slash, so an instance part can be
 * appended directly.
 */
namespace Melremex.TTU.Data
{
    internal sealed class EvoxUris
    {
        internal const string EVOX_POINT_AI = "/evox/point/ai/";
        internal const string EVOX_POINT_AO = "/evox/point/ao/";
        internal const string EVOX_POINT_AV= "/evox/point/av/";
        internal const string EVOX_POINT_BI = "/evox/point/bi/";
        internal const string EVOX_POINT_BO = "/evox/point/bo/";
        internal const string EVOX_POINT_BV = "/evox/point/bv/";
        internal const string EVOX_POINT_MI= "/evox/point/mi/";
        internal const string EVOX_POINT_MO = "/evox/point/mo/";
        internal const string EVOX_POINT_MV = "/evox/point/mv/";
        internal const string EVOX_IMC = "/evox/imc/";
        internal const string EVOX_IMC_CONFIG = "/evox/imc/config/";
        internal const string EVOX_IMC_DEVICES = "/evox/imc/devices/";
        /// <summary>
        /// Same tail as EVOX_IMC_DEVICES without the /evox start; TAnalogHwInputPoint.ResetHwPoint
        /// puts "/evox" in front of any reference URI that lacks it.
        /// </summary>
        internal const string IMC_DEVICES = "/imc/devices/";
        /// <summary>
        /// These hardware prefixes carry the tags that HardwarePointFactory searches for with
        /// Contains, such as "modTri" and "uio"; the factory tests the text of the whole URI, not
        /// these constants.
        /// </summary>
        internal const string HARDWARE_AI = "/hardware/ai/";
        internal const string HARDWARE_AO = "/hardware/ao/";
        internal const string HARDWARE_BI = "/hardware/bi/";
        internal const string HARDWARE_BO = "/hardware/bo/";
        internal const string HARDWARE_PRESS = "/hardware/press/";
        internal const string HARDWARE_UI = "/hardware/ui/";
        internal const string HARDWARE_MODTRI = "/hardware/modTri/";
        internal const string HARDWARE_UIO = "/hardware/uio/";
        internal const string HARDWARE_OUT_SELECT = "/hardware/outSelect/";
        internal const string EVOX_CONFIG_NAME_FOR_URI = "/evox/config/nameForUri/";
        internal const string CONFIG_COMMLOSS_STATUS	= "/config/commLoss/status/";
        internal const string EVOX_REGISTRY_QUERY_FOR_NAME= "/evox/registry/queryForName/";
        internal const string EVOX_TREND_LOG = "/evox/trend/log/";
        internal const string EVOX_EQUIPMENT_USER_KEYS = "/evox/equipment/userKeys/";
        internal const string EVOX_POINT_SUMMARY = "/evox/point/summary";
    }
}
