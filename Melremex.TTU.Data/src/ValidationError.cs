namespace Melremex.TTU.Data
{
    #region Using Directives


    #endregion

    /// <summary>
    /// The possible validation error types
    /// </summary>
    public enum ValidationError : int
    {
        /// <summary>
        /// No error at all
        /// </summary>
        None = 0,

        /// <summary>
        /// The object would like to interrupt the user and ask him or her for confirmation
        /// </summary>
        UnSure,

        /// <summary>
        /// The error is about something not supported yet.
        /// </summary>
        NotSupported,

        /// <summary>
        /// Something went wrong
        /// </summary>
        Invalid,
        NoError = None, eNone = None, eFileNotFromValidProduct = Invalid, eUnsupportedFileVersion = NotSupported
    }
}
