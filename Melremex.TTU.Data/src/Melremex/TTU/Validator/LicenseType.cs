namespace Melremex.TTU.Validator
{
  /// <summary>
  /// License type for the client
  /// </summary>
  public enum LicenseType
  {
    Basic = 0,
    Advanced = 1,
    AWB =2,
    /// <summary>
    /// Unknown has no value, so it takes 3, one more than AWB.
    /// </summary>
    Unknown
  
  };
}
