namespace Melremex.TTU.Data
{
    /// <summary>
    /// Hardware point, list and reference kinds. Apart from AnalogValue they add nothing to the
    /// interfaces they join.
    /// </summary>
    public interface IAnalogHwPointBase : IHardwarePointBase, ILinearPointSupport, IDimensionality
    {
        double AnalogValue { get; set; }
    }
    public interface IBinaryHwInputPoint : IBinaryHwPointBase { }
    public interface IUC600BinaryHwOutputPoint : IBinaryHwPointBase { }
    public interface IIMCUniversalHwInput : IUC600UniversalHwInput { }
    public interface IIMCUniversalHwInputOutput : IUC600UniversalHwInputOutput { }
    public interface IIMCPressureHwInputPoint : IIMCUniversalHwInput { }
    public interface IIMCBinaryHwOutputPoint : IIMCUniversalHwInput { }
    public interface IWarmUpOutputList : IBOReferenceList { }
    public interface ISystemInfoList : System.Collections.Generic.IEnumerable<ISystemInfo> { }
    public interface ISoftwareReference : IReferenceBase { }
}
