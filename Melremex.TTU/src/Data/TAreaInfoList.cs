/*
 * Builds the list of area info objects for an SC in two device round trips. One read of the area
 * collection yields the instance identifiers; then one batch read fetches each instance's name and
 * memberList. For every instance an info object of the variant matching the device version is
 * created, given its URI and name when the name read is valid, and flagged HasMembers from the
 * member count; its own members are loaded later on demand.
 */
using System.Collections;
using System.Collections.Generic;
using TObjectModel;
using TOPBase;
using TSmartString = TObjectModel.TObjectMgr.TSmartString;
using TSmartValue = TObjectModel.TObjectMgr.TSmartValue;

namespace Melremex.TTU.Data
{
  /// <summary>
  /// List of the areas of an SC; each item is created for the version of the SC.
  /// </summary>
  internal class TAreaInfoList : TSystemInfoList
  {
    private const string AREA_URI = "/evox/area/area/";
    private const string NAME = "name";
    private const string MEMBERLIST = "memberList";

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="a_SCDevice">Current SC Device</param>
    internal TAreaInfoList(ISCDevice a_SCDevice)
      : base(a_SCDevice)
    {
    }

    protected override void LoadInfoList()
    {
      List<string> instances = new List<string>();
      ArrayList batchedInstanceProps = new ArrayList();

      // Read Evox Parent In.
      TSmartValue readOp = ((IDevice)m_SCDevice).ReadSingleURI(AREA_URI);
      // If this read is invalid the instance list stays empty, the batch read is still issued with
      // no URIs, and the loop below adds nothing.
      if (readOp.IsValidSmartValue())
      {
        TSmartValue instancesSmartValue = readOp.GetValidSmartValue("instances");
        if (instancesSmartValue == null)
        {
          return;
        }

        // create a list of instances and batch the properties to get in the next read
        foreach (TSmartString s in instancesSmartValue.ConstituantSmartValues.Values)
        {
          // Trailing slashes are trimmed so the identifier can be rejoined: an entry "4/" becomes
          // "4", batched as "/evox/area/area/4/name" and "/evox/area/area/4/memberList".
          string instance = ((TSmartValue)s).GetValue().ToString().TrimEnd('/');
          instances.Add(instance);
          batchedInstanceProps.Add(string.Format("{0}{1}/{2}", AREA_URI, instance, NAME));
          batchedInstanceProps.Add(string.Format("{0}{1}/{2}", AREA_URI, instance, MEMBERLIST));
        }
      }

      TSmartData batchedInstancePropsSmartData;
      // Check there are no errors
      // Using batch-read response, process the batchedInstance[n]_name and /batchedInstance[n]_name.memberList
      if (((IDevice)m_SCDevice).ReadUserConfiguredBatchURI(batchedInstanceProps, out batchedInstancePropsSmartData) == TStatus.OK
        && batchedInstancePropsSmartData != null
        && batchedInstancePropsSmartData.Error == null)
      {
        foreach (string instance in instances)
        {
          TAreaInfo NewItem;

          // Only Version2 devices get the second variant; any other version falls back to the
          // first.
          if (m_SCDevice.SCVersion.Equals(SCVersion.Version2))
          {
            NewItem = new TAreaInfo2(m_SCDevice);
          }
          else
          {
            NewItem = new TAreaInfo1(m_SCDevice);
          }
          
          string nameUri = string.Format("{0}{1}/{2}", AREA_URI, instance, NAME);
          TSmartValue svInstanceName = batchedInstancePropsSmartData.GetSmartValue(nameUri);
          // The item is still added when its name is not valid, with Uri and Name left unset.
          if (svInstanceName.IsValidSmartValue())
          {
            NewItem.Uri = string.Format("{0}{1}/", AREA_URI, instance);
            NewItem.Name = svInstanceName.GetValue().ToString();
          }

          string membersUri = string.Format("{0}{1}/{2}", AREA_URI, instance, MEMBERLIST);
          TSmartValue svInstanceMembers = batchedInstancePropsSmartData.GetSmartValue(membersUri);
          if (svInstanceMembers.IsValidSmartValue())
          {
            NewItem.HasMembers = svInstanceMembers.Count > 0;
          }
          InfoList.Add(NewItem);
        }
      }
    }
  }
}
