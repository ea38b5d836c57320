namespace Melremex.TTU.Data
{
    /// <summary>
    /// Marks a point that supports linear scaling through two calibration pairs.
    /// </summary>
    public interface ILinearPointSupport
    {
        ILinearPoints LinearPoints { get; }
    }

    //NLCTOP// Interface for Linear Support to points 
    public interface ILinearPoints
    {
        /// <summary>
        /// The points (X1,Y1) and (X2,Y2) define the scaling line; if X1 equals X2, the slope is
        /// undefined.
        /// </summary>
        double X1 { set; get; }
        double X2 { set; get; }
        double Y1 { set; get; }
        double Y2 { set; get; }

    }

}
