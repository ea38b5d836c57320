/*
 * Counts a device's out-of-service, overridden and timed-override points and its active alarms.
 * LoadSummaryData first tries the device's single point summary read. When that returns null, it
 * falls back to reading every point's outOfService flag in a batch, then the activePriority of
 * eligible in-service points, then the controlTimeRemaining of the overridden ones. Alarm counts
 * are fetched at the end in both cases, unless the fallback path returns early with a failure.
 */
using System;
using System.Collections;
using System.ComponentModel;
using OPSupport.App;
using TOPBase;
using TObjectModel;
using TSmartValue = TObjectModel.TObjectMgr.TSmartValue;

namespace Melremex.TTU.Data
{
  /// <summary>
  /// Concrete unit-wide summary of points
  /// </summary>
  internal class TUnitSummary : IUnitSummary
  {
    /// <summary>
    /// Get/Set Count of Out of Service Points
    /// </summary>
    public int OutOfServicePointCount { get; protected set; }

    /// <summary>
    /// Get/Set Count of Points Under Manual Control
    /// </summary>
    public int OverridePointCount { get; protected set; }

    /// <summary>
    /// Get/Set Count of Points Under Timed Manual Control
    /// </summary>
    public int TimedOverridePointCount { get; protected set; }

    /// <summary>
    /// Gets the number of unack'ed alarms on this device.
    /// </summary>
    public int ActiveAlarmCount { get; protected set; }

    /// <summary>
    /// Get the highest priority of the alarms for the device
    /// </summary>
    public AlarmSevierity ActiveHighiestAlarm { get; protected set; }

    /// <summary>
    /// Default Constructor
    /// </summary>
    public TUnitSummary(TPointDevice a_pointDevice)
    {
      m_parentDevice = a_pointDevice;
    }

    /// <summary>
    /// Populates the sumarry with the Active, OutOfService and Overridden point data.
    /// </summary>
    public virtual TStatus LoadSummaryData(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
    {
      // Stays General_Failure on the fallback path when the device lists no point URIs; alarms are
      // still read in that case.
      TStatus status = TStatus.General_Failure;

      // Only the point counts are reset here; the alarm values are replaced only when the method
      // reaches the alarm read.
      OutOfServicePointCount = 0;
      OverridePointCount = 0;
      TimedOverridePointCount = 0;

      // Get all summary points for the device in one batch, if possible (newer devices)
      // otherwise use legacy apporach (iterate all points and get their summary info)
      TSmartValue readOp = m_parentDevice.ReadSingleURI(kPointSummaryURI);
      if (readOp != null) 
      {
        // new approach
        status = GetPointSummaryDirectly(a_worker, a_evtArgs, readOp);
      }
      else
      {
        // legacy approach
        ArrayList pointURIs = new ArrayList();
        ArrayList overridePointURIs = new ArrayList();
        ArrayList ar_URIs = m_parentDevice.GetAvailablePointURIs();
        foreach (string pointURI in ar_URIs)
        {
          // URIs are normalised to carry "/evox": "/point/ao/5/" becomes
          // "/evox/point/ao/5/outOfService".
          if (pointURI.Contains("/evox"))
            pointURIs.Add(pointURI + "outOfService");
          else
            pointURIs.Add("/evox" + pointURI + "outOfService");
        }

        if (pointURIs.Count > 0)
        {
          status = SetOutOfServicePointCount(pointURIs, ref overridePointURIs);
          // A failing out-of-service read returns at once, skipping both the override read and the
          // alarm read.
          if (status != TStatus.OK)
            return status;

          // If no point qualified for an override check, status keeps the value from the
          // out-of-service read.
          if (overridePointURIs.Count > 0)
            status = SetOverriddenPointsCount(overridePointURIs);

          if (status != TStatus.OK)
            return status;
        }
      }

      // Alarms
      AppAlarms appAlarms = new AppAlarms();
      appAlarms.ServerAddress = m_parentDevice.ConnectionInfo.Address;
      appAlarms.Device = m_parentDevice;
      // Alarm data comes from a separate AppAlarms query pointed at the device's connection
      // address.
      ActiveAlarmCount = appAlarms.GetActiveAlarmsCount();
      ActiveHighiestAlarm = appAlarms.GetHighiestAlarm();

      return status;
    }

    #region Implementation

    TStatus GetPointSummaryDirectly(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, TSmartValue a_RO)
    {
      TStatus status = TStatus.General_Failure;

      // A null summary yields General_Failure with all counts left at zero.
      if (a_RO != null)
      {
        // out of service
        if (a_RO.ConstituantSmartValues.Contains("outOfService"))
        {
          TSmartValue outOfService = a_RO.ConstituantSmartValues["outOfService"];
          // An invalid entry leaves the count at zero; Int32.Parse on the value's string form
          // throws if it is not an integer.
          if (outOfService.State != TSmartValue.TPropertyStatus.Invalid)
            OutOfServicePointCount = Int32.Parse(outOfService.GetValue().ToString());
        }

        // activePriority
        if (a_RO.ConstituantSmartValues.Contains("activePriority"))
        {
          TSmartValue activePriority = a_RO.ConstituantSmartValues["activePriority"];
          // Only the four priority entries "0", "7", "10" and "12" are summed; with values 2, 1, 0
          // and 1 the override count becomes 4.
          if (activePriority.ConstituantSmartValues["0"].State != TSmartValue.TPropertyStatus.Invalid)
            OverridePointCount += Int32.Parse(activePriority.ConstituantSmartValues["0"].GetValue().ToString());
          if (activePriority.ConstituantSmartValues["7"].State != TSmartValue.TPropertyStatus.Invalid)
            OverridePointCount += Int32.Parse(activePriority.ConstituantSmartValues["7"].GetValue().ToString());
          if (activePriority.ConstituantSmartValues["10"].State != TSmartValue.TPropertyStatus.Invalid)
            OverridePointCount += Int32.Parse(activePriority.ConstituantSmartValues["10"].GetValue().ToString());
          if (activePriority.ConstituantSmartValues["12"].State != TSmartValue.TPropertyStatus.Invalid)
            OverridePointCount += Int32.Parse(activePriority.ConstituantSmartValues["12"].GetValue().ToString());
        }

        // temp overrides
        if (a_RO.ConstituantSmartValues.Contains("tempOverrides"))
        {
          TimedOverridePointCount = (int)a_RO.ConstituantSmartValues["tempOverrides"].GetValue();
          // Timed overrides are subtracted from the priority total: a tempOverrides of 1 turns the
          // 4 above into 3.
          OverridePointCount -= TimedOverridePointCount;
        }

        status = TStatus.OK;
      }
      return status;
    }

    private TStatus SetOutOfServicePointCount(ArrayList a_OutOfServicePointURIs, ref ArrayList a_OverridePointURIs)
    {
      OutOfServicePointCount = 0;
      TSmartData smartData;
      TSmartValue smartValue;

      TStatus status = m_parentDevice.ReadUserConfiguredBatchURI(a_OutOfServicePointURIs, out smartData);
      // Only a failed read with no data stops here; a failed read that still returned data is
      // processed, and its failing status is returned.
      if ((status != TStatus.OK) && (smartData == null))
        return status;

      foreach (string outOfServicePointURI in a_OutOfServicePointURIs)
      {
        smartValue = smartData.GetSmartValue(outOfServicePointURI);
        if (TPointUtilitiesInternal.IsValidSmartValue(smartValue))
        {
          if (outOfServicePointURI.Contains("outOfService"))
          {
            // A true flag counts the point; a false flag queues the point's activePriority, unless
            // the URI contains "ai", "bi" or "mi" anywhere.
            if ((bool)smartValue.GetValue())
            {
              OutOfServicePointCount++;
            }
            else if (!(outOfServicePointURI.Contains("ai") || outOfServicePointURI.Contains("bi") || outOfServicePointURI.Contains("mi")))
            {
              // The last segment is replaced: "/evox/point/ao/5/outOfService" becomes
              // "/evox/point/ao/5/activePriority".
              a_OverridePointURIs.Add(outOfServicePointURI.Substring(0, outOfServicePointURI.LastIndexOf("/")) + "/activePriority");
            }
          }
        }
      }
      return status;
    }

    private TStatus SetOverriddenPointsCount(ArrayList a_OverridePointURIs)
    {
      // Counts restart from zero, replacing anything set before this call.
      OverridePointCount = 0;
      TimedOverridePointCount = 0;

      ArrayList timedOverridePointURIs = new ArrayList();

      TSmartData smartData;
      TSmartValue smartValue;

      TStatus status = m_parentDevice.ReadUserConfiguredBatchURI(a_OverridePointURIs, out smartData);
      if ((status != TStatus.OK) && (smartData == null))
        return status;

      foreach (string overridePointURI in a_OverridePointURIs)
      {
        smartValue = smartData.GetSmartValue(overridePointURI);
        if (TPointUtilitiesInternal.IsValidSmartValue(smartValue))
        {
          if (overridePointURI.Contains("activePriority") && ((int)smartValue.GetValue() > 0))
          {
            // Only active priorities 1, 8, 11 and 13 count as overrides, and each such point's
            // controlTimeRemaining is queued for the timed check.
            if (((int)smartValue.GetValue() == 1) || ((int)smartValue.GetValue() == 8) || ((int)smartValue.GetValue() == 11) || ((int)smartValue.GetValue() == 13))
            {
              OverridePointCount++;
              timedOverridePointURIs.Add(overridePointURI.Substring(0, overridePointURI.LastIndexOf("/")) + "/controlTimeRemaining");
            }
          }
        }
      }

      if (timedOverridePointURIs.Count > 0)
      {
        status = TStatus.General_Failure;
        smartData = null;
        smartValue = null;

        status = m_parentDevice.ReadUserConfiguredBatchURI(timedOverridePointURIs, out smartData);
        if ((status != TStatus.OK) && (smartData == null))
          return status;

        foreach (string overrideStatusURI in timedOverridePointURIs)
        {
          smartValue = smartData.GetSmartValue(overrideStatusURI);
          if (TPointUtilitiesInternal.IsValidSmartValue(smartValue))
          {
            // Any valid child of controlTimeRemaining marks the point as timed, moving it from the
            // override count to the timed count; the break keeps this to one per point.
            foreach (TSmartValue childValue in smartValue.ConstituantSmartValues.Values)
            {
              if (childValue.State != TSmartValue.TPropertyStatus.Invalid)
              {
                TimedOverridePointCount++;
                OverridePointCount--;
                break;
              }
            }
          }
        }
      }
      // Status is that of the last batch read performed.
      return status;
    }

    #endregion

    #region Member Vars

    /// <summary>
    /// URI of the point summary offered by newer devices
    /// </summary>
    const string kPointSummaryURI = "/evox/point/summary";

    /// <summary>
    /// This field is used to get the information about the alarms
    /// </summary>
    TPointDevice m_parentDevice;

    #endregion

  }
}
