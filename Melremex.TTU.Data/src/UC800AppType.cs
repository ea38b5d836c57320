namespace Melremex.TTU.Data
{
    #region Using Directives


    #endregion

    /// <summary>
    /// UC800 application type
    /// </summary>
    public enum UC800AppType
    {
        /// <summary>
        /// UC800 CTV: Simplex
        /// </summary>
        CTVSimplex,

        /// <summary>
        /// UC800 CTV: Duplex
        /// </summary>
        CTVDuplex,

        /// <summary>
        /// UC800 CVR
        /// </summary>
        CVR,

        /// <summary>
        /// UC800 RTAX
        /// </summary>
        RTAX,
        TYPE_2_OR_4_PIPE,
        LVG_MULTI_EVAP,
        LAGAPP_NONINTEGRATED,
    }
}
