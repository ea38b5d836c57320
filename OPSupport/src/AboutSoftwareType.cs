namespace OPSupport
{
    /// <summary>
    /// This enumeration gives the possible states for software information.
    /// </summary>
    public enum AboutSoftwareType
    {
        Boot,
        App
    };

    /// <summary>
    /// This enumeration gives the possible states for software information.
    /// </summary>
    public enum AboutSofwareState
    {
        /// <summary>
        /// Defined is listed first, so a default value reads as Defined.
        /// </summary>
        Defined,
        Undefined    
    };
}
