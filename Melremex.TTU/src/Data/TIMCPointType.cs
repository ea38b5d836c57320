namespace Melremex.TTU.Data
{
    /// <summary>
    /// The values TIMCHwInput.PointType takes from the IMC ioType: 1 for inputs, 2 for outputs.
    /// </summary>
    internal enum TIMCPointType
    {
        AnalogHwInput = 1,
        AnalogHwOutput = 2
    }
}
