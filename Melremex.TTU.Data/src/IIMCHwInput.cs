using OPSupport;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Defines the data structures and method signatures for the IMC universal inputs in
    /// a device supporting IMCs.
    /// </summary>
    public interface IIMCHwInput : IHardwarePointBase, ILinearPointSupport, IDimensionality
    {
        /// <summary>
        /// The sensor type connected to this IMC universal input.
        /// </summary>
        TIMCInputType ConnectedSensorType { get; set; }
        int Filter { get; set; } 
        int PointType { get; set; } 
        /// <summary>
        /// A second set of linear scaling points, kept apart from LinearPoints, which this input
        /// also inherits.
        /// </summary>
        ISecondaryPoints SecLinearPoints { get; } 
        bool SecondaryControl { get; set; } 
    }

    /// <summary>
    /// Two x,y pairs that define a second linear scaling.
    /// </summary>
    public interface ISecondaryPoints
    {
        double X1 { set; get; }
        double X2 { set; get; }
        double Y1 { set; get; }
        double Y2 { set; get; }

    }
}
