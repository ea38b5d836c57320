/*
 * Two number format choices, explicitly numbered one and two.
 */
namespace Melremex.TTU.Data
{
    public enum TD7NumberFormat
    {
        PointFormat = 1,
        NumberFormat = 2
    }
}
