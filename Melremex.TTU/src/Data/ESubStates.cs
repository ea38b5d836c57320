namespace Melremex.TTU.Data
{
    /// <summary>
    /// The states of an output selector: eSTOP is the first, and the states before
    /// eEvaporatorFreezeCheck each have a list of binary outputs.
    /// </summary>
    internal enum ESubStates
    {
        eSTOP = 0,
        eEvaporatorFreezeCheck = 8
    }
}
