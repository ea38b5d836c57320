namespace Functions.Utilities
{
    /// <summary>
    /// Lets a worker thread report progress to a progress window such as Utilities_ProgressWindow.
    /// </summary>
    public interface IProgressCallback
    {
        void Begin(int minimum, int maximum);
        void Begin();
        void SetRange(int minimum, int maximum);
        void SetText(string text);
        void StepTo(int val);
        void Increment(int val);
        bool IsAborting { get; }
        void End();
    }
}
