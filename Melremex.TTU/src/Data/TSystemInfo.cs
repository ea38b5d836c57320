/*
 * Base for system info objects such as areas and control processes. Instance identifiers,
 * attributes and members are each loaded lazily on first access of their property, using the base
 * URI, contract and skip list that subclasses set in their constructor or override. Uri, Name and
 * HasMembers are filled in by the code that builds the objects, and attribute and member loading
 * depend on them being set first.
 */
using System.Collections;
using System.Collections.Generic;
using TObjectModel;
using TOPBase;
using TSmartString = TObjectModel.TObjectMgr.TSmartString;
using TSmartValue = TObjectModel.TObjectMgr.TSmartValue;

namespace Melremex.TTU.Data
{
  internal abstract class TSystemInfo : ISystemInfo
  {
    protected TSystemInfo(ISCDevice a_scDevice)
    {
      m_scDevice = a_scDevice;
    }

    #region ISystemInfo Members

    public string Uri { get; internal set; }

    public string Name { get; internal set; }

    public bool HasMembers { get; internal set; }

    public virtual SystemType Type
    {
      get { return SystemType.None; }
    }
    #endregion

    #region Supporting Functions and Member variables

    internal IList<string> Instance
    {
      get
      {
        // The list is created before LoadInstances runs, so a failed or invalid read still leaves
        // an empty list and later calls do not read again.
        if (m_Instance == null)
        {
          m_Instance = new List<string>();
          LoadInstances();
        }

        return m_Instance;
      }
    }

    internal TSystemAttributes Attributes
    {
      get
      {
        // The field is assigned before LoadAttributes runs because LoadAttributes reaches back
        // through this property; loading first would recurse.
        if (m_Attributes == null)
        {
          m_Attributes = new TSystemAttributes(m_scDevice);
          LoadAttributes();
        }

        return m_Attributes;
      }
    }

    public IList<ISystemMember> Members
    {
      get
      {
        if (m_Members == null)
        {
          // An empty list is kept when loading adds nothing, so the load runs at most once.
          m_Members = new List<ISystemMember>();
          LoadMembers();
        }
        return m_Members;
      }
    }

    protected abstract void LoadMembers();

    protected virtual void LoadInstances()
    {
      // Read Evox Parent In.
      TSmartValue svParent = ((IDevice)m_scDevice).ReadSingleURI(m_myBaseUri);
      if (svParent.IsValidSmartValue())
      {
        TSmartValue svInstances = svParent.GetValidSmartValue("instances");
        if (svInstances == null)
        {
          return;
        }

        // On a valid read a fresh list replaces the one created by the Instance getter.
        m_Instance = new List<string>();
        foreach (TSmartString s in svInstances.ConstituantSmartValues.Values)
        {
          string instance = ((TSmartValue)s).GetValue().ToString().TrimEnd('/');
          m_Instance.Add(instance);
        }
      }
    }

    protected virtual void LoadAttributes()
    {
      // Reads the whole object at Uri and keeps the attributes that the contract allows and the
      // skip list does not exclude.
      TSmartValue svAttributes = ((IDevice)m_scDevice).ReadSingleURI(Uri);
      Attributes.LoadAttributes(svAttributes, Uri, Name, m_myBaseContract, m_skipKeyNamesList);
    }

    protected void AddMember (ISystemMember a_SystemMember)
    {
      // The list is created here as well, so members can be added outside the lazy Members getter.
      if (m_Members == null)
      {
        m_Members = new List<ISystemMember>();
      }

      if (a_SystemMember != null)
      {
        m_Members.Add(a_SystemMember);
      }
    }

    protected TSmartValue ReadSingle(string a_uriToRead)
    {
      // Read Evox Parent In.
      TSmartValue svParent = ((IDevice)m_scDevice).ReadSingleURI(a_uriToRead);
      // An invalid read is folded into null, so callers need only a null check.
      if (!svParent.IsValidSmartValue())
      {
        return null;
      }
      else
      {
        return svParent;
      }
    }

    #region ISystemInfo implementation

    public virtual IList<THwAttribute> GetProperties(TPointType a_pointType)
    {
      // Accessing Attributes here triggers the attribute read on first use.
      return Attributes.GetProperties(a_pointType);
    }

    public virtual IList<IEquipmentAttribute> GetReferences(TPointType a_pointType)
    {
      return Attributes.GetReferences(a_pointType);
    }
    #endregion
    private TSystemAttributes m_Attributes;
    #endregion

    #region Member Variables

    /// <summary>
    /// m_myBaseUri is defined in the individual instances
    /// </summary>
    protected string m_myBaseUri = string.Empty;
    protected string m_myBaseContract = string.Empty;
    protected string m_myMemberUri = string.Empty;
    protected IList<string> m_skipKeyNamesList = new List<string>();

    /// <summary>
    /// Contains the list of members retrieved from the memberlist of the Area/control Process/Sweep logic
    /// </summary>
    IList<ISystemMember> m_Members;

    /// <summary>
    /// Contains the list of instances retrieved from the server
    /// </summary>
    List<string> m_Instance;

    /// <summary>
    /// The mgr use to request info from the device
    /// </summary>
    protected ISCDevice m_scDevice;
    #endregion
  }
}
