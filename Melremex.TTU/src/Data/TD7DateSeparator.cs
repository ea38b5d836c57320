/*
 * Date separator choices, explicitly numbered one to three, None included.
 */
namespace Melremex.TTU.Data
{
    public enum TD7DateSeparator
    {
        None = 1,
        Slash = 2,
        Hyphen = 3
    }
}
