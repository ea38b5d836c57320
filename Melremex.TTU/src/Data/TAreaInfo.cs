/*
 * Base for area info objects: it reports the Area type, points instance loading at the area base
 * URI, and sets the contract that attribute keys are checked against from the given version.
 */
using Functions.Utilities;
using TOPBase;

namespace Melremex.TTU.Data
{
  /// <summary>
  /// Class to take care of Area specfic information
  /// </summary>
  internal abstract class TAreaInfo : TSystemInfo
  {
    public override SystemType Type
    {
      get { return SystemType.Area; }
    }

    protected TAreaInfo (ISCDevice a_SCDevice, TAreaVersion a_AreaVersion)
      :base(a_SCDevice)
    {
      AreaVersion = a_AreaVersion;
      m_myBaseUri = "/evox/area/area/";
      m_myBaseContract = Utilities_Reflection.GeDefaultValue(AreaVersion).ToString();
    }

    protected TAreaVersion AreaVersion { get; private set; }
  }
}
