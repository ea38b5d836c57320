namespace Functions.Utilities
{
    /// <summary>
    /// Buttons of a TMessageBox, mapped to MessageBoxButtons by TMessageBox.
    /// </summary>
    public enum TMessageBoxButtons
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    /// <summary>
    /// Icon of a TMessageBox, mapped to MessageBoxIcon by TMessageBox.
    /// </summary>
    public enum TMessageBoxIcon
    {
        Information,
        Question,
        Warning,
        Error
    }
}
