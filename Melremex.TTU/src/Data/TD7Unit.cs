/*
 * Unit system choices SI and IP, explicitly numbered one and two.
 */
namespace Melremex.TTU.Data
{
    public enum TD7Unit
    {
        SI = 1,
        IP = 2
    }
}
