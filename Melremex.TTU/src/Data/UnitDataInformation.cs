using TOPBase;
using TObjectModel;
using OPSupport;

namespace Melremex.TTU.Data
{
  /// <summary>
  /// UnitData Information
  /// </summary>
  public class UnitDataInformation
  {
    /// <summary>
    /// Model Number
    /// </summary>
    public string ModelNumber { get; set; }
    /// <summary>
    /// Serial Number
    /// </summary>
    public string SerialNumber { get; set; }
    /// <summary>
    /// Sales Order Number
    /// </summary>
    public string SalesOrderNumber { get; set; }
    /// <summary>
    /// Tag Number
    /// </summary>
    public string TagNumber { get; set; }
  }
}
