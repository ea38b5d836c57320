/*
 * Converts a unit contract string into a localized unit name. A switch maps each known contract to
 * a "Unit_" resource ID, and the result is always resolved through TUStrings.GetString. Several
 * contracts share one resource ID, so different units can display the same text, and an unknown
 * contract still reaches the lookup with an empty ID.
 */
using Melremex.TracerTU.Strings;

namespace Melremex.TracerTU.Strings
{
    /// <summary>
    /// Like TDimensionStrings, it exposes only a static method and holds no state.
    /// </summary>
    public class TUnitStrings
    {
        /// <summary>
        /// Builds the proper unit string resource ID from the specified contract and
        /// returns the formatted string.
        /// </summary>
        /// <param name="a_UnitContract">The contract name.</param>
        /// <returns>Unit Name</returns>
        public static string GetDisplayName(string a_UnitContract)
        {
            // Starts empty so that a null or unmatched contract leaves no ID; a null switch value
            // matches no case.
            string unitResourceID = string.Empty;

            // Matching is exact and case-sensitive, including the "melremex:Unit/" prefix, the
            // "_v1" suffix and the trailing slash.
            switch(a_UnitContract)
            {
                // E.g. "melremex:Unit/degF_v1/" yields the text for "Unit_Deg_F", while "degF_v1"
                // without the prefix and slash matches nothing.
                case "melremex:Unit/degF_v1/":
                    unitResourceID = "Unit_Deg_F";
                    break;
                case "melremex:Unit/degC_v1/":
                    unitResourceID = "Unit_Deg_C";
                    break;
                // Temperature-difference contracts dDegF and dDegC reuse the absolute degree IDs,
                // so "melremex:Unit/dDegF_v1/" displays the same text as "melremex:Unit/degF_v1/".
                case "melremex:Unit/dDegF_v1/":
                    unitResourceID = "Unit_Deg_F";
                    break;
                case "melremex:Unit/dDegC_v1/":
                    unitResourceID = "Unit_Deg_C";
                    break;
                // Minutes per degree and degrees per minute are inverse rates with separate IDs;
                // the word order in the contract decides which one is used.
                case "melremex:Unit/minPerDegF_v1/":
                    unitResourceID = "Unit_MinPerDeg_F";
                    break;
                case "melremex:Unit/minPerDegC_v1/":
                    unitResourceID = "Unit_MinPerDeg_C";
                    break;
                case "melremex:Unit/degFPerMin_v1/":
                    unitResourceID = "Unit_Deg_F_PerMin";
                    break;
                case "melremex:Unit/degCPerMin_v1/":
                    unitResourceID = "Unit_Deg_C_PerMin";
                    break;
                // Resource IDs are used exactly as spelled here and must match the keys in the
                // string resources character for character.
                case "melremex:Unit/inHg_v1/":
                    unitResourceID = "Unit_Inch_of_Mecury";
                    break;
                case "melremex:Unit/inH2O_v1/":
                    unitResourceID = "Unit_Inch_of_Water";
                    break;
                case "melremex:Unit/mmHg_v1/":
                    unitResourceID = "Unit_MM_of_Mercury";
                    break;
                case "melremex:Unit/pa_v1/":
                    unitResourceID = "Unit_Pascal";
                    break;
                case "melremex:Unit/mmH2O_v1/":
                    unitResourceID = "Unit_MM_of_Water";
                    break;
                case "melremex:Unit/kPa_v1/":
                    unitResourceID = "Unit_Kilo_Pascal";
                    break;
                case "melremex:Unit/kgfPerCm2_v1/":
                    unitResourceID = "Unit_Kg_per_SqCm";
                    break;
                case "melremex:Unit/ftH2O_v1/":
                    unitResourceID = "Unit_Ft_Water_Column";
                    break;
                case "melremex:Unit/psi_v1/":
                    unitResourceID = "Unit_Pounds_Per_Inch";
                    break;
                // Flow units map one to one: cubic feet, liters and cubic meters per unit of time,
                // and gallons per minute.
                case "melremex:Unit/ft3PerMin_v1/":
                    unitResourceID = "Unit_Cubic_Ft_Per_Min";
                    break;
                case "melremex:Unit/literPerSec_v1/":
                    unitResourceID = "Unit_Lts_Per_Sec";
                    break;
                case "melremex:Unit/literPerMin_v1/":
                    unitResourceID = "Unit_Lts_Per_Min";
                    break;
                case "melremex:Unit/meter3PerSec_v1/":
                    unitResourceID = "Unit_Cubic_Mts_Per_Sec";
                    break;
                case "melremex:Unit/meter3PerMin_v1/":
                    unitResourceID = "Unit_Cubic_Mts_Per_Min";
                    break;
                case "melremex:Unit/meter3PerHr_v1/":
                    unitResourceID = "Unit_Cubic_Mts_Per_Hr";
                    break;
                case "melremex:Unit/gpm_v1/":
                    unitResourceID = "Unit_Gal_Per_Min";
                    break;
                // Enthalpy contracts are per unit of dry air, and each of the three maps to its
                // own ID.
                case "melremex:Unit/btuPerLbDryAir_v1/":
                    unitResourceID = "Unit_Btu_Per_Dry_Air";
                    break;
                case "melremex:Unit/kJPerKgDryAir_v1/":
                    unitResourceID = "Unit_KJ_Per_Kg";
                    break;
                case "melremex:Unit/kcalPerKgDryAir_v1/":
                    unitResourceID = "Unit_KC_Per_Kg";
                    break;
                case "melremex:Unit/lbm_v1/":
                    unitResourceID = "Unit_Pound_Mass";
                    break;
                case "melremex:Unit/kg_v1/":
                    unitResourceID = "Unit_Kg";
                    break;
                // Power and energy contracts are kept apart; e.g. "kW_v1" gives "Unit_KiloWatts"
                // while "kWh_v1" gives "Unit_Kilowatt_Hr".
                case "melremex:Unit/watt_v1/":
                    unitResourceID = "Unit_Watts";
                    break;
                case "melremex:Unit/kW_v1/":
                    unitResourceID = "Unit_KiloWatts";
                    break;
                case "melremex:Unit/megaW_v1/":
                    unitResourceID = "Unit_MegaWatts";
                    break;
                // tonRefrigeration and tonRefrigerationHr differ only by the "Hr" suffix and
                // select different IDs, since matching is on the whole string.
                case "melremex:Unit/tonRefrigeration_v1/":
                    unitResourceID = "Unit_Tons_of_Refg";
                    break;
                case "melremex:Unit/btuPerHr_v1/":
                    unitResourceID = "Unit_Btu_Per_Hour";
                    break;
                case "melremex:Unit/kWh_v1/":
                    unitResourceID = "Unit_Kilowatt_Hr";
                    break;
                case "melremex:Unit/kJ_v1/":
                    unitResourceID = "Unit_KJ";
                    break;
                case "melremex:Unit/tonRefrigerationHr_v1/":
                    unitResourceID = "Unit_Tons_of_Refg_Hr";
                    break;
                case "melremex:Unit/btu_v1/":
                    unitResourceID = "Unit_Btu";
                    break;
                case "melremex:Unit/amp_v1/":
                    unitResourceID = "Unit_Amps";
                    break;
                case "melremex:Unit/volt_v1/":
                    unitResourceID = "Unit_Volts";
                    break;
                case "melremex:Unit/ohm_v1/":
                    unitResourceID = "Unit_Ohms";
                    break;
                case "melremex:Unit/ftPerSec2_v1/":
                    unitResourceID = "Unit_Ft_Per_Sec_Per_Sec";
                    break;
                case "melremex:Unit/meterPerSec2_v1/":
                    unitResourceID = "Unit_Mts_Per_Sec_Per_Sec";
                    break;
                case "melremex:Unit/ft2_v1/":
                    unitResourceID = "Unit_Sq_Ft";
                    break;
                case "melremex:Unit/meter2_v1/":
                    unitResourceID = "Unit_Sq_Mts";
                    break;
                // Each contract string appears in only one case, so case order has no effect.
                case "melremex:Unit/percent_v1/":
                    unitResourceID = "Unit_Percent";
                    break;
				case "melremex:Unit/ppm_v1/":
					unitResourceID = "Unit_PPM";
					break;
			}

            // Unlike TDimensionStrings, no empty check precedes this call: an unmatched contract
            // passes the empty ID straight to the lookup.
            return TUStrings.GetString(unitResourceID);
        }
    }
}
