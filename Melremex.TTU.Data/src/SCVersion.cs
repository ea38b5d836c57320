namespace Melremex.TTU.Data
{
    #region Namespaces

    using System;

    #endregion

    /// <summary>
    /// SSC Version Supported
    /// </summary>
    public enum SCVersion
    {
        /// <summary>
        /// Version1
        /// </summary>
        Version1=0,

        /// <summary>
        /// Version2
        /// </summary>
        Version2,

        /// <summary>
        /// Version3
        /// </summary>
        Version3,

        v1 = Version1,
        v2 = Version2,
        v3 = Version3,
        UC800P
    }
}
