namespace Melremex.TTU.Data
{
    /// <summary>
    /// Lightweight live status of each point type, as given by the point's PointStatusInfo.
    /// Output and value points can be overridden; output points also carry feedback data.
    /// </summary>
    public interface IAnalogInputPointLight : IAnalogPointBaseLight { }
    public interface IAnalogOutputPointLight : IAnalogPointBaseLight, IPointOverrideable { }
    public interface IAnalogValuePointLight : IAnalogPointBaseLight, IPointOverrideable { }
    public interface IBinaryInputPointLight : IBinaryPointBaseLight { }
    public interface IBinaryOutputPointLight : IBinaryPointBaseLight, IPointOverrideable, IFeedbackData { }
    public interface IBinaryValuePointLight : IBinaryPointBaseLight, IPointOverrideable { }
    public interface IMultistateInputPointLight : IMultistatePointBaseLight { }
    public interface IMultistateOutputPointLight : IMultistatePointBaseLight, IPointOverrideable, IFeedbackData { }
    public interface IMultistateValuePointLight : IMultistatePointBaseLight, IPointOverrideable { }
}
