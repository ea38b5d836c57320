/*
 * Attaches resource string IDs to enum members and turns an enum value into localized display or
 * tooltip text. Both lookups find the member's attribute through GetCustomAttributes and resolve
 * the ID with TUStrings.GetString.
 */
using System;
using System.Reflection;
using Melremex.TracerTU.Strings;

namespace Melremex.TracerTU.Enums
{
    /// <summary>
    /// AllowMultiple is false, so a member carries at most one TEnumInfo, which is why callers read
    /// only element 0.
    /// </summary>
    [AttributeUsage(AttributeTargets.All,
        AllowMultiple = false)]
    public class TEnumInfo : Attribute
    {
        public string DisplayTextID { get; set; }
        public string ToolTipTextID { get; set; }

        public static string GetDisplayText(Enum a_Enum)
        {
            // With no attribute or an empty DisplayTextID the member name is kept; e.g.
            // Settings.None gives "None".
            string returnVal = a_Enum.ToString();
            object[] enumValues = GetCustomAttributes(a_Enum);
            if ((enumValues != null)
                && (0 < enumValues.Length))
            {
                string id = ((TEnumInfo) enumValues[0]).DisplayTextID;
                if (!string.IsNullOrEmpty(id))
                    returnVal = TUStrings.GetString(id);
            }

            return returnVal;
        }

        public static string GetTooltipText(Enum a_Enum)
        {
            // Tooltips fall back to an empty string rather than the name, so Settings.None yields
            // no tooltip.
            string returnVal = string.Empty;
            object[] enumValues = GetCustomAttributes(a_Enum);
            if ((enumValues != null)
                && 0 < enumValues.Length
                && enumValues[0] is TEnumInfo)
            {
                string id = ((TEnumInfo) enumValues[0]).ToolTipTextID;
                if (!string.IsNullOrEmpty(id))
                    returnVal = TUStrings.GetString(id);
            }

            return returnVal;
        }

        private static object[] GetCustomAttributes(Enum a_Enum)
        {
            // Stays null when no member matches, and both callers test for null.
            object[] returnVal = null;
            // Combined flag values or undefined numbers do not name a single member, so no member
            // is found and the fallbacks apply. Of the names sharing the value, the one carrying
            // the attribute is taken, whichever name ToString gives.
            var enumMembers = Array.FindAll(a_Enum.GetType().GetFields(BindingFlags.Public | BindingFlags.Static),
                f => a_Enum.Equals(f.GetValue(null)) && f.IsDefined(typeof(TEnumInfo), false));
            // E.g. Category.Controller matches only the Settings field, the one with an attribute,
            // so its tooltip ID is "Hover_Controller".
            if ((null != enumMembers) && (0 < enumMembers.Length))
            {
                returnVal = enumMembers[0].GetCustomAttributes(typeof(TEnumInfo), false);
            }

            return returnVal;
        }
    }
}
