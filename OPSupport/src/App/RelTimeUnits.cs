/*
 * Maps a relative-time contract name to a unit label such as "Hr" or "Min:Sec". The one-argument
 * getUnit stores its argument in ContractName and calls the parameterless getUnit, which
 * normalises the stored name and switches on it, so either call can leave ContractName changed.
 */
using System;

namespace OPSupport.App
{
    public class RelTimeUnits
    {
        public String ContractName
        {
            get { return mContractName; }
            set { mContractName = value; }

        }

        /// <summary>
        /// Throws on a null or empty name. A name matching none of the five constants, compared
        /// exactly and case-sensitively, yields "Day:Hr:Min:Sec".
        /// </summary>
        public String getUnit()
        {
            if (ContractName == null || ContractName == "")
            {
                throw new NullReferenceException("Invalid/Null contact name");
            }
            String unit = "Day:Hr:Min:Sec";

            // The added slash is written back into ContractName. Example:
            // "melremex:LargeUC/reltime/hours_v1" becomes ".../hours_v1/", matches RELTIME_HOURS
            // and gives "Hr".
            if (ContractName[ContractName.Length - 1] != '/')
            {
                ContractName += '/';
            }
            switch (ContractName)
            {
                case RELTIME_HOURS:
                    {
                        unit = "Hr";
                        break;
                    }
                case RELTIME_MINUTES:
                    {
                        unit = "Min";
                        break;
                    }
                case RELTIME_SECONDS:
                    {
                        unit = "Sec";
                        break;
                    }
                case RELTIME_HOURS_MINUTES:
                    {
                        unit = "Hr:Min";
                        break;
                    }
                case RELTIME_MINUTES_SECONDS:
                    {
                        unit = "Min:Sec";
                        break;
                    }
            }
            return unit;
        }

        /// <summary>
        /// Unlike the parameterless overload, this returns null instead of throwing on a null or
        /// empty argument, and it replaces ContractName before delegating.
        /// </summary>
        public String getUnit(String aContractName)
        {
            if (aContractName == null || aContractName == "")
            {
                return null;
            }
            ContractName = aContractName;
            return getUnit();
        }

        #region private members
        private String mContractName = "";
        private const String RELTIME_HOURS = "melremex:LargeUC/reltime/hours_v1/";
        private const String RELTIME_MINUTES = "melremex:LargeUC/reltime/minutes_v1/";
        private const String RELTIME_SECONDS = "melremex:LargeUC/reltime/seconds_v1/";
        private const String RELTIME_HOURS_MINUTES = "melremex:LargeUC/reltime/hrsMins_v1/";
        private const String RELTIME_MINUTES_SECONDS = "melremex:LargeUC/reltime/minsSecs_v1/";
        #endregion
    }
}
