/*
 * Exposes one read-write flag for generic VAV handling.
 */
namespace Melremex.TTU.TTUFramework.PointDevice
{
  public interface IFileConfig
  {
    bool GenericVAVFlag { get; set; }
  }
}
