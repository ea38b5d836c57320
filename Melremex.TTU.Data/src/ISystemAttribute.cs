namespace Melremex.TTU.Data
{
    /// <summary>
    /// Define the base members for a system attribute.
    /// </summary>
    public interface ISystemAttribute
    {
        /// <summary>
        /// Gets the attribute name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the attribute Uri.
        /// </summary>
        string Uri { get; }

        /// <summary>
        /// Gets the attribute display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the data type of the attribute.
        /// </summary>
        DataType DataType { get; }
    }
}
