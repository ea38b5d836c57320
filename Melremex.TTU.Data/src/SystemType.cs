namespace Melremex.TTU.Data
{
    /// <summary>
    /// Type of the system
    /// </summary>
    public enum SystemType
    {
        /// <summary>Area</summary>
        Area = 0,

        /// <summary>VAS</summary>
        Vas = 1,

        /// <summary>CPC</summary>
        Cpc = 2,

        /// <summary>Unknown</summary>
        Unknown = 3,
        CPC = Cpc,
        None = Unknown
    }
}
