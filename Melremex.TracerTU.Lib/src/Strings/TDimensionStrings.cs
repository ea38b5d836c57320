/*
 * Maps an integer dimensionality code to its localized display name. Codes 0 through 26 each
 * select a distinct "Dimensionality_" resource ID, which is resolved through TUStrings.GetString;
 * any other code yields an empty string without touching the resources.
 */
using Melremex.TracerTU.Strings;

namespace Melremex.TracerTU.Strings
{
    /// <summary>
    /// Holds only a static method, so instances carry no state.
    /// </summary>
    public class TDimensionStrings
    {
        /// <summary>
        /// Use the dimension enumeration value to do a lookup in the resources.
        /// </summary>
        /// <param name="a_DimensionalityID">The host dimensionality.</param>
        /// <returns>The formatted resource string.</returns>
        public static string GetDisplayName(int a_DimensionalityID)
        {
            string stringID;
            // Codes are contiguous from 0; a new dimensionality needs both a case here and a
            // matching key in the string resources, or it falls to default.
            switch (a_DimensionalityID)
            {
                // Code 0 still gets a resource lookup; it is not treated as the empty case.
                case 0:
                    stringID = "Dimensionality_None";
                    break;
                case 1:
                    stringID = "Dimensionality_Temperature";
                    break;
                case 2:
                    stringID = "Dimensionality_TemperatureDelta";
                    break;
                case 3:
                    stringID = "Dimensionality_ThermalRampRateByTime";
                    break;
                case 4:
                    stringID = "Dimensionality_ThermalRampRateByTemp";
                    break;
                case 5:
                    // Gaseous and fluidic pressure (5, 6) and flow (7, 8) are separate codes with
                    // separate names; 21 and 22 are further gaseous-pressure variants.
                    stringID = "Dimensionality_PressureGaseous";
                    break;
                case 6:
                    stringID = "Dimensionality_PressureFluidic";
                    break;
                case 7:
                    stringID = "Dimensionality_FlowGaseous";
                    break;
                case 8:
                    stringID = "Dimensionality_FlowFluidic";
                    break;
                case 9:
                    stringID = "Dimensionality_Enthalpy";
                    break;
                case 10:
                    stringID = "Dimensionality_Mass";                    
                    break;
                case 11:
                    stringID = "Dimensionality_PowerElectrical";
                    break;
                case 12:
                    stringID = "Dimensionality_PowerCooling"; 
                    break;
                case 13:
                    stringID = "Dimensionality_PowerHeating"; 
                    break;
                case 14:
                    // Power (11 to 13) and energy (14 to 16) come in electrical, cooling and
                    // heating triples in the same order.
                    stringID = "Dimensionality_EnergyElectrical";
                    break;
                case 15:
                    stringID = "Dimensionality_EnergyCooling"; 
                    break;
                case 16:
                    stringID = "Dimensionality_EnergyHeating"; 
                    break;
                case 17:
                    stringID = "Dimensionality_Current";
                    break;
                case 18:
                    stringID = "Dimensionality_Voltage"; 
                    break;
                case 19:
                    stringID = "Dimensionality_ElectricalResistance";
                    break;
                case 20:
                    stringID = "Dimensionality_UnitUnConverted";
                    break;
                case 21:
                    stringID = "Dimensionality_PressureGaseousDuct";
                    break;
                case 22:
                    stringID = "Dimensionality_PressureGaseousBuilding";
                    break;
                case 23:
                    stringID = "Dimensionality_Area";
                    break;
                case 24:
                    stringID = "Dimensionality_Acceleration";
                    break;
                case 25:
                    stringID = "Dimensionality_Percentage";
                    break;
				case 26:
					stringID = "Dimensionality_Concentration";
					break;
				default:
                    // Negative codes and codes above 26 land here.
                    stringID = string.Empty;
                    break;
            }

            // The empty check decides between skipping the lookup and resolving the ID; e.g. 5
            // returns the text for "Dimensionality_PressureGaseous", while 27 returns an empty
            // string.
            return string.IsNullOrEmpty(stringID)
                        ? string.Empty
                        : TUStrings.GetString(stringID);
        }  
    }
}
