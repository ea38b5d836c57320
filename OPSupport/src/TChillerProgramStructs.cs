namespace OPSupport
{
    /// <summary>
    /// Reported through TGP2ProgramStatus along with the program name.
    /// </summary>
    public enum TGP2ProgramState { Saved, Deleted, Restored, Original };

    public delegate void TGP2ProgramStatus(string a_TGP2ProgramName, TGP2ProgramState a_programState);

    /// <summary>
    /// Values are explicit, from untouched factory state at 0 to field changes at 2.
    /// </summary>
    public enum ProgramOrigination
    {
        FactorySealed = 0,           // the controller was put back in the box the same way as QA sent it out
        FactoryFieldModified = 1,    // the controller program was modified in the factory after QA
        FieldApplied = 2,            // the program was modified in the field
        ProgramNotExisit = 3,
        BuildPackage = 4,
        PreviouslyInstalledPackage = 5
    }

    /// <summary>
    /// Values are grouped by stage: 0 to 2 common, 3 upload, 4 validate, 5 compress.
    /// </summary>
    public enum ProgramUpdateStatus
    {
        //Common 
        NotInvoked = 0,
        /// <summary>
        /// Only UpdateComplete means success; NotInvoked means no update was run.
        /// </summary>
        UpdateComplete = 1,
        UpdateFailed = 2,

        //LookOut
        UnabletoUpload = 3,

        //Validate
        FailedValidation = 4,

        //Compress
        CompressionFailed = 5,

        UpToDate = 6,
        UpdateAvailable = 7,
        UpdateNotAvailable = 8
    }
}
