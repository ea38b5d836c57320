/*
 * Three date order choices with explicit values starting at one.
 */
namespace Melremex.TTU.Data
{
    public enum TD7DateFormat
    {
        MMDDYY = 1,
        YYYYMMDD = 2,
        DDMMYYYY = 3
    }
}
