/*
 * Declares a float deadband and float high and low limits, each limit paired with a bool enable
 * flag. It also declares Copy from an IPointBase and a Validate that returns a TStatus.
 */
namespace Melremex.TTU.Data
{
    using TOPBase;

    public interface IAnalogAlarmingInfo
    {
        #region Methods

        void Copy(IPointBase point);

        TStatus Validate();
        #endregion Methods

        #region Properties

        float Deadband { get; set; }

        float HighLimit { get; set; }

        bool HighLimitEnable { get; set; }

        float LowLimit { get; set; }

        bool LowLimitEnable { get; set; }
        #endregion Properties
    }
}
