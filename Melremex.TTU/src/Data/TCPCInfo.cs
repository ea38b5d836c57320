/*
 * Represents a control process instance: it reads the instance's members list into member objects,
 * loads its attributes while skipping a fixed set of keys, and can build one info object per
 * instance found under the control process base URI. Instance identifiers come lazily from the
 * base class through the base URI set in the constructor, and the members list is read only when
 * the instance was flagged as having members.
 */
using System.Collections.Generic;

using TObjectModel;
using TSmartValue = TObjectModel.TObjectMgr.TSmartValue;

namespace Melremex.TTU.Data
{
  /// <summary>
  /// Class to take care of Control Process specfic information
  /// </summary>
  internal class TCPCInfo : TSystemInfo
  {
    protected override void LoadAttributes()
    {
      // The skip list must be in place before the base call, since the base passes it straight
      // into attribute loading.
      m_skipKeyNamesList = new List<string>(new string[] {"memberPointsNotificationClass", "memberIndex",
        "currentAddStatus", "currentOperationStatus", "currentSubtractStatus",
        "sysPointsNotificationClass", "writePriority"});

      base.LoadAttributes();
    }

    public override SystemType Type
    {
      get { return SystemType.CPC; }
    }

    protected override void LoadMembers()
    {
      if (!HasMembers)
      {
        return;
      }

      string uriToRead = string.Format("{0}{1}", Uri, "members");

      // Read Evox Parent In.
      TSmartValue svMembers = ReadSingle(uriToRead);
      // ReadSingle returns null for an invalid read, so this covers both a failed and an invalid
      // response.
      if (svMembers == null)
      {
        return;
      }

      foreach (string key in svMembers.ConstituantSmartValues.Keys)
      {
        TSmartValue svMember = svMembers.ConstituantSmartValues[key];
        // Each member is given the members list URI without "/evox", and TCPCMember appends the
        // member's own memberIndex to it.
        string memberUri = string.Format("{0}/", svMembers.RelativeURI.Replace("/evox", string.Empty));
        AddMember(new TCPCMember(memberUri, Name, m_scDevice, svMember));
      }
    }

    public TCPCInfo(ISCDevice a_SCDevice)
      : base(a_SCDevice)
    {
      m_myBaseUri = "/evox/cpc/cpc/";
      m_myBaseContract = "melremex:SC/cpc/cpc_v5";

    }

    /// <summary>
    /// Builds an info object for each control process instance of the device
    /// </summary>
    internal List<ISystemInfo> GetCPCInfoList()
    {
      List<ISystemInfo> cpcInfoList = new List<ISystemInfo>();

      foreach (string instance in Instance)
      {
        TCPCInfo cpcInfo = new TCPCInfo(m_scDevice);

        // Unlike the list class, each instance here costs two separate single reads rather than
        // one batch read.
        string nameUri = string.Format("{0}{1}/{2}", "/evox/cpc/cpc/", instance, "name");
        TSmartValue svInstance = ((IDevice)m_scDevice).ReadSingleURI(nameUri);
        if (svInstance.IsValidSmartValue())
        {
          cpcInfo.Uri = "/evox/cpc/cpc/" + instance + "/";
          cpcInfo.Name = svInstance.GetValue().ToString();
        }

        string membersUri = string.Format("{0}{1}/{2}", "/evox/cpc/cpc/", instance, "members");
        svInstance = ((IDevice)m_scDevice).ReadSingleURI(membersUri);
        // An invalid read leaves HasMembers false rather than stopping, so every instance still
        // gets an item.
        cpcInfo.HasMembers = svInstance.IsValidSmartValue() && svInstance.Count > 0;

        cpcInfoList.Add(cpcInfo);
      }

      return cpcInfoList;
    }
  }
}
