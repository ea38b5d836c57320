/*
 * Two area info variants that build member objects from an area's memberList read: the first
 * numbers members by their position in the read, the second by each member's own memberIndex. Both
 * stop early when the area was flagged as having no members, and each new member is given this
 * area's Name and device.
 */
using TObjectModel;
using TSmartValue = TObjectModel.TObjectMgr.TSmartValue;

namespace Melremex.TTU.Data
{
  /// <summary>
  /// Evox Parent 
  /// </summary>
  internal class TAreaInfo1 : TAreaInfo
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="a_SCDevice">Current SC Device</param>
    public TAreaInfo1(ISCDevice a_SCDevice)
      : base(a_SCDevice, TAreaVersion.Version1_V2)
    {
    }

    protected override void LoadMembers()
    {
      // HasMembers is set by the list builder from the batched memberList count, so an area
      // without members costs no device read here.
      if (!HasMembers)
      {
        return;
      }

      string uriToRead = string.Format("{0}{1}", Uri, "memberList");

      // Read Evox Parent In.
      TSmartValue svMembers = ((IDevice)m_scDevice).ReadSingleURI(uriToRead);
      if (!svMembers.IsValidSmartValue())
      {
        return;
      }

      // Positions start at 1 because the counter is pre-incremented before use.
      int i = 0;

      foreach (string key in svMembers.ConstituantSmartValues.Keys)
      {
        TSmartValue svMember = svMembers.ConstituantSmartValues[key];
        // The "/evox" prefix is stripped; if RelativeURI were "/evox/area/area/3/memberList", the
        // second member would get "/area/area/3/memberList/2/".
        string memberUri = string.Format("{0}/{1}/", svMembers.RelativeURI.Replace("/evox", string.Empty), ++i);
        TAreaMemberV1 areaMember = new TAreaMemberV1(memberUri, Name, m_scDevice, svMember);
        AddMember(areaMember);
      }
    }
  }

  /// <summary>
  /// Evox Parent 
  /// </summary>
  internal class TAreaInfo2 : TAreaInfo
  {
    public override SystemType Type
    {
      get { return SystemType.Area; }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="a_SCDevice">Current SC Device</param>
    public TAreaInfo2(ISCDevice a_SCDevice)
      : base(a_SCDevice, TAreaVersion.Version2_V1)
    {
    }

    protected override void LoadMembers()
    {
      if (!HasMembers)
      {
        return;
      }

      string uriToRead = string.Format("{0}{1}", Uri, "memberList");
      TSmartValue svMembers = ((IDevice)m_scDevice).ReadSingleURI(uriToRead);
      // Unlike the first variant, this one only rejects a null result and checks validity member
      // by member instead.
      if (svMembers == null)
      {
        return;
      }

      foreach (string key in svMembers.ConstituantSmartValues.Keys)
      {
        TSmartValue svMember = svMembers.ConstituantSmartValues[key];
        if (svMember.IsValidSmartValue())
        {
          // Invalid members are skipped, so the index is taken from the member itself rather than
          // its position, and gaps are kept.
          int index = (int)svMember.GetValidSmartValue("memberIndex").GetValue();
          string memberUri = string.Format("{0}/{1}/", svMembers.RelativeURI.Replace("/evox", string.Empty), index);

          TAreaMemberV2 areaMember = new TAreaMemberV2(memberUri, Name, m_scDevice, svMember);
          AddMember(areaMember);
        }
      }
    }

  }



}
