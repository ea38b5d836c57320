namespace Melremex.TTU.Data
{
    /// <summary>
    /// Base interface for a pointbase reference
    /// </summary>
    public interface IReferenceBase
    {
        /// <summary>
        /// The display name of the reference, held alongside its URI.
        /// </summary>
        string ReferenceName { set; get; }
        string ReferenceUri { set; get; }
    }

}
