using System;

namespace Melremex.TTU.TTUFramework.Helper
{
    /// <summary>
    /// Wrapper class to make OPSupport Unit Conversion a part of the framework
    /// </summary>
    public class UnitConversion
    {
        ///<summary>
        /// Convert one unit to another unit
        ///</summary>
        ///
        ///<param name="a_strInContract">
        /// Contract of specified value to be converted
        ///</param>
        ///
        ///<param name="a_strOutContract">
        /// Contract to be converted to
        ///</param>
        ///
        ///<param name="a_inputValue">
        /// Value to be converted
        ///</param>
        ///
        ///<param name="a_iPrecision">
        /// Precision to be used in conversion calculation
        ///</param>
        ///
        ///<returns>
        /// Converted value
        ///</returns>
        public static double ConvertUnit(string a_strInContract, string a_strOutContract, double a_inputValue, int a_iPrecision)
        {
            // All of the conversion work is passed on to OPSupport; this method adds no checks of
            // its own. The contract strings and the precision reach OPSupport exactly as the
            // caller gave them.
            return OPSupport.App.AppUnitConversion.ConvertUnit(a_strInContract, a_strOutContract, a_inputValue, a_iPrecision);
        }
    }
}
