/*
 * Language choices with explicit values from zero to twenty-three, one per language; since each
 * member has its own number, adding or reordering members leaves existing values unchanged.
 */
namespace Melremex.TTU.Data
{
    public enum TD7Language
    {
        English = 0,
        German = 1,
        Dutch = 2,
        Italian = 3,
        SpanishSpain = 4,
        SpanishMexico = 5,
        PortuguesePortugal = 6,
        PortugueseBrazil = 7,
        Swedish = 8,
        Norwegian = 9,
        French = 10,
        Polish = 11,
        Hungarian = 12,
        Greek = 13,
        Czech = 14,
        Romanian = 15,
        Russian = 16,
        Arabic = 17,
        Hebrew = 18,
        Thai = 19,
        ChineseSimplified = 20,
        ChineseTraditional = 21,
        Japanese = 22,
        Korean = 23
    }
}
