using System.Linq;

namespace OPSupport
{
    /// <summary>
    /// Notifies that a current diensional unit has be been changed from previous value after point configuration
    /// is performed. This allows the clients to handle dimension system change specific code in a single place.
    /// </summary>
    public delegate void AbsoluteDimensionUnitChangeHandler();
}
