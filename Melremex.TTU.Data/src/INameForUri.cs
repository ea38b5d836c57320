namespace Melremex.TTU.Data
{
    /// <summary>
    /// interface to resolve the names from Uri, get whether 
    /// it has a localized name and also properties to get the
    /// full name and short name
    /// </summary>
    public interface INameForUri
    {
        /// <summary>
        /// FullName and ShortName are two forms of the name that is resolved from the URI.
        /// </summary>
        string FullName { get; }
        string ShortName { get; }
        string PropertyName { get; }
        /// <summary>
        /// Tells whether the object name comes from localized text.
        /// </summary>
        bool ObjectNameLocalized { get; }
        string FullNameKeybased { get; }
    }
}
