/*
 * Base for lists of system info objects; the list is built once, by the subclass's LoadInfoList,
 * the first time it is enumerated or accessed.
 */
using System.Collections;
using System.Collections.Generic;
using TOPBase;

namespace Melremex.TTU.Data
{
  /// <summary>
  /// Base Class to serve as a List of TSystemInfo
  /// </summary>
  internal abstract class TSystemInfoList : ISystemInfoList
  {
    protected TSystemInfoList(ISCDevice a_SCDevice)
    {
      m_SCDevice = a_SCDevice;
    }

    #region IEnumerable<ISystemInfo> Members

    IEnumerator<ISystemInfo> IEnumerable<ISystemInfo>.GetEnumerator()
    {
      return InfoList.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return InfoList.GetEnumerator();
    }

    #endregion

    protected List<ISystemInfo> InfoList
    {
      get
      {
        if (m_InfoList == null)
        {
          // The field is set before LoadInfoList runs because subclasses add items through
          // InfoList itself; otherwise the getter would recurse.
          m_InfoList = new List<ISystemInfo>();
          LoadInfoList();
        }
        return m_InfoList;
      }
    }

    protected abstract void LoadInfoList();

    protected ISCDevice m_SCDevice;

    private List<ISystemInfo> m_InfoList;
  }
}
