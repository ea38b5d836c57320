namespace TOPBase {
    /// <summary>
    /// Negative values are errors and zero is success; the numbering skips 2, so a value of 2 has
    /// no name here.
    /// </summary>
    public enum TStatus {
        ErrorNotImplemented = -2,
        Error = -1,
        Ok = 0,
        InProgress = 1,
        CommError = 3,
        Timeout = 4,
        MoreFollows = 5,
        ReceiveComplete = 6,
        Done = 7,
        Shutdown = 8,
        Unknown = 9,
        Offline = 10,
        Optional = 11,
        InvalidState = 12,
        NotFound = 13,
        Unsupported = 14,
        InvalidParameter = 15,
        InvalidData = 16,
        Idle = 17,
        CompleteWithErrors = 18,
        EOF = 19,
        DateOutOfRange = 20,
        ParameterNotFound = 21,
        Ns = 22
    }
} //namespace TOPBase
