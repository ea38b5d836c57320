/*
 * Lists the contract identifiers that name the kinds of smart value the program can build, as when
 * TAnalogHwInputPoint.ResetHwPoint passes UC400_ANALOG_HW_INPUT_V1 to
 * TSmartValueFactory.CreateSmartValue to get a fresh analog input. The class is internal, so only
 * this assembly can use them, and like Constants each value is compiled into its callers.
 */
namespace Melremex.TTU.Data
{
    internal sealed class Contracts
    {
        /// <summary>
        /// Some identifiers end with a slash and others, like this one, do not; each must be passed
        /// exactly as written, since a missing or extra slash makes a different string.
        /// </summary>
        internal const string NO_UNIT_V1 = "melremex:Unit/noUnit_v1";
        internal const string UNIT_DEG_F_V1 = "melremex:Unit/degF_v1/";
        internal const string UNIT_IN_H20_V1 = "melremex:Unit/inH2O_v1/";
        internal const string BINARY_INPUT_V2 = "melremex:binaryInput_v2";
        internal const string BINARY_OUTPUT_V2 = "melremex:binaryOutput_v2";
        internal const string TIME_ZONE_RANGE_V1 = "melremex:timeZoneRange_v1";
        internal const string NAME_FOR_URI_V2 = "melremex:nameForUri_v2";
        internal const string OD_UI_CISTOM_REPORT_V1 = "melremex:OD/ui/customReport_v1/";
        internal const string ACTIVITY_SCHEDULE_V1 = "melremex:activitySchedule_v1/";
        internal const string IMC_APPLICATION_V2 = "melremex:imcApplication_v2";
        internal const string IMC_IO_DESCRIPTION_V1 = "melremex:imcIoDescription_v1";
        internal const string REAL_COMMAND_V1 = "melremex:realCommand_v1/";
        internal const string BINARY_COMMAND_V1 = "melremex:binaryCommand_v1/";
        internal const string INTEGER_COMMAND_V1 = "melremex:integerCommand_v1/";
        internal const string TREND_LOG_DEFINITION_V1 = "melremex:trendLogDefinition_v1/";
        internal const string TREND_LOG_TRIGGER_V1 = "melremex:trendLogTrigger_v1/";
        /// <summary>
        /// The contract ResetHwPoint uses when it replaces an analog input with a default one,
        /// whatever device the replaced point belongs to.
        /// </summary>
        internal const string UC400_ANALOG_HW_INPUT_V1 = "melremex:uc400/analogHwInput_v1/";
        internal const string UC400_ANALOG_HW_OUTPUT_V1 = "melremex:uc400/analogHwOutput_v1/";
        internal const string UC400_BINARY_HW_INPUT_V1 = "melremex:uc400/binaryHwInput_v1/";
        internal const string UC400_BINARY_HW_OUTPUT_V1 = "melremex:uc400/binaryHwOutput_v1/";
        internal const string UC400_UNIVERSAL_HW_INPUT_V1 = "melremex:uc400/universalHwInput_v1/";
        internal const string UC400_PRESSURE_HW_INPUT_V1 = "melremex:uc400/pressureHwInput_v1/";
        internal const string UC400_MODULATING_TRIAC_OUTPUT_V1 = "melremex:uc400/modulatingTriacOutput_v1/";
        internal const string UC400_OUTPUT_SELECTOR_V1 = "melremex:uc400/outputSelector_v1/";
        /// <summary>
        /// The UC600 identifiers cover only binary output, pressure input and the two universal
        /// kinds; analog input and output contracts exist here only under uc400.
        /// </summary>
        internal const string UC600_BINARY_HW_OUTPUT_V1 = "melremex:uc600/binaryHwOutput_v1/";
        internal const string UC600_PRESSURE_HW_INPUT_V1 = "melremex:uc600/pressureHwInput_v1/";
        internal const string UC600_UNIVERSAL_HW_INPUT_V1 = "melremex:uc600/universalHwInput_v1/";
        internal const string UC600_UNIVERSAL_HW_INPUT_OUTPUT_V1 = "melremex:uc600/universalHwInputOutput_v1/";
        /// <summary>
        /// Several area and VAS identifiers differ only in their version part (area_v1, area_v2,
        /// area2_v1); each is a separate contract string.
        /// </summary>
        internal const string SC_AREA_AREA_V1 = "melremex:SC/area/area_v1/";
        internal const string SC_AREA_AREA_V2 = "melremex:SC/area/area_v2/";
        internal const string SC_AREA_AREA2_V1 = "melremex:SC/area/area2_v1/";
        internal const string SC_AREA_AREA_MEMBER_V1 = "melremex:SC/area/areaMember_v1";
        internal const string SC_VAS_VAS_V1 = "melremex:SC/vas/vas_v1/";
        internal const string SC_VAS_VAS_V2 = "melremex:SC/vas/vas_v2/";
        internal const string SC_VAS_VAS2_V1 = "melremex:SC/vas/vas2_v1/";
        internal const string SC_CPC_CPC_V5 = "melremex:SC/cpc/cpc_v5";
        internal const string SC_CPC_CPC_MEMBER_V1 = "melremex:SC/cpc/cpcMember_v1";
    }
}
