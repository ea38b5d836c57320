/*
 * Builds the list of control process info objects in two device round trips: one read of the
 * collection for instance identifiers, then one batch read of each instance's name and members.
 * Every instance becomes a TCPCInfo, given its URI and name when the name read is valid and
 * flagged HasMembers when its members value is valid and non-empty. The list is filled only on
 * first access through the base class's InfoList.
 */
using System.Collections;
using System.Collections.Generic;
using TOPBase;
using TObjectModel;
using TSmartString = TObjectModel.TObjectMgr.TSmartString;
using TSmartValue = TObjectModel.TObjectMgr.TSmartValue;

namespace Melremex.TTU.Data
{
  /// <summary>
  /// TControlProcessInfoList to encapsulate a list of ControlProcessInfo objects
  /// </summary>
  internal class TCPCInfoList : TSystemInfoList
  {
    private const string CPC_URI = "/evox/cpc/cpc/";
    private const string NAME = "name";
    private const string MEMBERS = "members";

    internal TCPCInfoList(ISCDevice a_SCDevice) : base (a_SCDevice)
    {
    }

    protected override void LoadInfoList()
    {
      List<string> instances = new List<string>();
      ArrayList batchedInstanceProps = new ArrayList();

      // Read Evox Parent In.
      TSmartValue readOp = ((IDevice)m_SCDevice).ReadSingleURI(CPC_URI);
      if (readOp.IsValidSmartValue())
      {
        TSmartValue instancesSmartValue = readOp.GetValidSmartValue("instances");
        // A missing instances value ends loading with an empty list and no batch read.
        if (instancesSmartValue == null)
        {
          return;
        }

        // create a list of instances and batch the properties to get in the next read
        foreach (TSmartString s in instancesSmartValue.ConstituantSmartValues.Values)
        {
          // An identifier such as "2/" is trimmed to "2" and batched as "/evox/cpc/cpc/2/name" and
          // "/evox/cpc/cpc/2/members".
          string instance = ((TSmartValue)s).GetValue().ToString().TrimEnd('/');
          instances.Add(instance);
          batchedInstanceProps.Add(string.Format("{0}{1}/{2}", CPC_URI, instance, NAME));
          batchedInstanceProps.Add(string.Format("{0}{1}/{2}", CPC_URI, instance, MEMBERS));
        }
      }

      TSmartData batchedInstancePropsSmartData;
      // Check there are no errors
      // Using batch-read response, process the batchedInstance[n]_name and /batchedInstance[n]_name.members
      if (((IDevice)m_SCDevice).ReadUserConfiguredBatchURI(batchedInstanceProps, out batchedInstancePropsSmartData) == TStatus.OK
        && batchedInstancePropsSmartData != null
        && batchedInstancePropsSmartData.Error == null)
      {
        foreach (string instance in instances)
        {
          TCPCInfo NewItem = new TCPCInfo(m_SCDevice);
          string nameUri = string.Format("{0}{1}/{2}", CPC_URI, instance, NAME);
          TSmartValue svInstanceName = batchedInstancePropsSmartData.GetSmartValue(nameUri);
          if (svInstanceName.IsValidSmartValue())
          {
            NewItem.Uri = string.Format("{0}{1}/", CPC_URI, instance);
            NewItem.Name = svInstanceName.GetValue().ToString();
          }

          string membersUri = string.Format("{0}{1}/{2}", CPC_URI, instance, MEMBERS);
          TSmartValue svInstanceMembers = batchedInstancePropsSmartData.GetSmartValue(membersUri);
          // A valid but empty members value sets HasMembers false; an invalid one leaves it at its
          // default of false.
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
