/*
 * Twelve- or twenty-four-hour time choice, explicitly numbered from one.
 */
namespace Melremex.TTU.Data
{
    public enum TimeFormat
    {
        TwelveHourFormat = 1,
        TwentyFourHourFormat = 2
    }
}
