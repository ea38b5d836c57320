namespace Melremex.TTU.Data
{
    #region using directives

    using System;

    #endregion

    /// <summary>
    /// Enum for user selection in ItemDialog
    /// </summary>
    public enum UserAction
    {
        /// <summary>add</summary>
        Add,

        /// <summary>delete</summary>
        Delete,
        ADD = Add, AddToList = Add, ReplaceExisting = Delete
    }
}
