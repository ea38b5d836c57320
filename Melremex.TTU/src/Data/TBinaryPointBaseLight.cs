using System;
using System.Collections;
using System.Collections.Generic;
using OPSupport.App;
using OPSupport;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Used to create a lightweight representation of a BinaryPoint.
    /// </summary>
    internal abstract class TBinaryPointBaseLight : TPointBaseLight, IBinaryPointBaseLight
    {
        #region Private members

        /// <summary>
        /// Name of the change-of-state counter under the point URI. LoadAdditionalStatusInfo_After
        /// matches read URIs against it by substring.
        /// </summary>
        private const string COS_URI_TEMPLATE = "cosCount";
        /// <summary>
        /// Name of the active-time counter under the point URI. It must not be a substring of the
        /// COS name, or the matching in LoadAdditionalStatusInfo_After would confuse the two.
        /// </summary>
        private const string ACTIVETIME_URI_TEMPLATE = "activeTime";

        private bool m_value = false;
        /// <summary>
        /// These defaults stay in place when the point data has no activeText or inactiveText
        /// entry.
        /// </summary>
        private string m_activeText = "On";
        private string m_inactiveText = "Off";

        /// <summary>
        /// These are filled only by LoadAdditionalStatusInfo and zeroed by the reset methods. Until
        /// then they hold their default values, zero.
        /// </summary>
        TimeSpan m_activeTime;
        int m_changeOfStateCount;

        #endregion

        /// <summary>
        /// Returns the major type of the point Binary.
        /// </summary>
        public override TPointMajorType MajorType
        {
            get { return TPointMajorType.Binary; }
        }

        /// <summary>
        /// Gets or sets the value of the point.
        /// </summary>
        /// <value>
        /// True when the point is in Active state; false when the point is in inactive state.
        /// </value>
        public bool ActualValue
        {
            get { return this.m_value; }
            set { this.m_value = value; }
        }

        /// <summary>
        /// Gets the Value of the point as string
        /// </summary>
        public override string Value
        {
            get
            {
                if (m_value)
                {
                    return this.ActiveText;
                }
                else
                {
                    return this.InactiveText;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ActiveText property
        /// </summary>
        public string ActiveText
        {
            get { return this.m_activeText; }
            set { this.m_activeText = value; }
        }

        /// <summary>
        /// Gets or sets the value of the InActiveText property
        /// </summary>
        public string InactiveText
        {
            get { return this.m_inactiveText; }
            set { this.m_inactiveText = value; }
        }

        /// <summary>
        /// Returns the value of the point in TimeSpan format
        /// </summary>
        public TimeSpan ActiveTime
        {
            get
            {
                return this.m_activeTime;
            }
        }

        /// <summary>
        /// Gets the number of times the state changes.
        /// </summary>
        public int ChangeOfStateCount
        {
            get { return this.m_changeOfStateCount; }
        }

        /// <summary>
        /// The Start Time gives a number of times for how long the point is in ACTIVE state.
        /// Although it was named NumOfStarts the desired number of times the point is ACTIVE is the
        /// the number of times the state changes divided by 2.
        /// </summary>
        public int NumOfStarts
        {
            get
            {
                // A count of zero or below gives zero starts, so a negative count never yields a
                // negative result.
                if (m_changeOfStateCount <= 0)
                {
                    return 0;
                }

                // Integer division drops the odd transition, so 5 changes of state give 2 starts.
                return m_changeOfStateCount / 2;
            }
        }

        /// <summary>
        /// This cache is built once, on first read, from the state texts current at that time.
        /// Later changes to ActiveText or InactiveText do not reach it.
        /// </summary>
        private Dictionary<bool, string> m_availableValueList = new Dictionary<bool, string>(2);

        #region Protected methods

        /// <summary>
        /// Resets the Active time to 0 seconds.
        /// </summary>
        public TStatus ResetActiveTime()
        {
            // The device expects a duration value here, so a plain TimeSpan object is not written
            // directly.
            TSmartValue l_activeTime = TConnectionManager.UniqueInstance.CreateDurationSmartValue();
            l_activeTime.SetValue(new TimeSpan(0, 0, 0));
            AppObjectWrite l_aow = new AppObjectWrite();
            l_aow.AddObject(URI.Add(PointUri, ACTIVETIME_URI_TEMPLATE), l_activeTime);
            l_aow.ServerAddress = PointsLight.ParentDevice.ConnectionInfo.Address;
            // The local copy is cleared only after the device accepts the write, so a failed write
            // leaves the last read value in place.
            TStatus l_status = l_aow.Write(null, null);

            if (l_status == TStatus.OK)
            {
                m_activeTime = new TimeSpan(0, 0, 0);
            }

            return l_status;
        }

        /// <summary>
        /// Resets the Change Of State Count to 0
        /// </summary>
        public TStatus ResetCosCount()
        {
            AppObjectWrite l_aow = new AppObjectWrite();
            // The count is written as the integer 0. The local counter follows only when the write
            // returns OK.
            l_aow.AddObject(URI.Add(PointUri, COS_URI_TEMPLATE), 0);
            l_aow.ServerAddress = PointsLight.ParentDevice.ConnectionInfo.Address;
            TOPBase.TStatus l_status = l_aow.Write(null, null);
            if (l_status == TOPBase.TStatus.OK)
            {
                m_changeOfStateCount = 0;
            }
            return l_status;
		}

        /// <summary>
        /// Finds the name of the state text tha corresponds the value free as an
        /// parameter
        /// </summary>
        /// <param name="a_value">the value for which we need a string</param>
        /// <returns>the state text in form of a string</returns>
        public string GetValueText(bool a_value)
        {
            string l_stateText = string.Empty;
            if (a_value)
            {
                l_stateText = this.ActiveText;
            }
            else
            {
                l_stateText = this.InactiveText;
            }
            return l_stateText;
        }
        /// <summary>
        /// Gets the list of all available values for the stateBinary point
        /// </summary>
        public Dictionary<bool, string> AvailableValueList
        {
            get
            {
                if (m_availableValueList == null || m_availableValueList.Count == 0)
                {
                    // An empty state text falls back to "True" or "False" so that both entries in
                    // the list always have a visible label.
                    m_availableValueList.Add(true, (ActiveText.Length == 0) ? "True" : ActiveText);
                    m_availableValueList.Add(false, (InactiveText.Length == 0) ? "False" : InactiveText);
                }
                return m_availableValueList;
            }
        }



        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_device">Device that contains the point</param>
        /// <param name="a_pointSV">state binary point data smart value</param>
        internal TBinaryPointBaseLight(TPointDevice a_device, TSmartValue a_pointSV) : base(a_device, a_pointSV)
        {
            // A missing "value" entry leaves the point inactive. A present entry is cast to bool,
            // so a non-bool value throws here.
            if (a_pointSV.ConstituantSmartValues.Contains("value")
                && ((bool)a_pointSV.ConstituantSmartValues["value"].GetValue()))
            {
                this.m_value = true;
            }
            else
            {
                this.m_value = false;
            }

            if (a_pointSV.Contains("activeText"))
                ActiveText = a_pointSV.ConstituantSmartValues["activeText"].GetValue().ToString();

            if (a_pointSV.Contains("inactiveText"))
                InactiveText = a_pointSV.ConstituantSmartValues["inactiveText"].GetValue().ToString();
        }

        protected TBinaryPointBaseLight(TPointDevice a_device, string a_pointUri, string a_pointName) :
            base(a_device, a_pointUri, a_pointName)
        {}

        protected override void SetValueOnDevice(AppObjectWrite a_appWrite, string a_uri, object a_value)
        {
            // The incoming value is compared with ActiveText as a string. Any other text,
            // including InactiveText or an unknown string, is written as false. If ActiveText and
            // InactiveText are equal, the point can only be written true.
            if (ActiveText.Equals(a_value.ToString()))
            {
                a_appWrite.AddObject(a_uri, true);
            }
            else
            {
                a_appWrite.AddObject(a_uri, false);
            }
        }

        /// <summary>
        /// Refresh the Point Value
        /// </summary>
        protected override TStatus RefreshValue(TObjectModel.TObjectMgr.TSmartValue a_svValue)
        {
            TStatus l_status = TStatus.UNKNOWN;

            if (a_svValue != null && a_svValue.State == TSmartValue.TPropertyStatus.Valid)
            {
                // The cast assumes the device delivers a bool. On an invalid or null value the
                // cached state is kept and UNKNOWN is returned.
                this.m_value = (bool)a_svValue.GetValue();
                l_status = TStatus.OK;
            }

            return l_status;
        }

        protected override TStatus LoadAdditionalStatusInfo_Before(ref ArrayList a_dataUri)
        {
            // A null list returns UNKNOWN without adding the counter URIs.
            if (a_dataUri == null)
            {
                return TStatus.UNKNOWN;
            }

            string l_dataUri = TOPBase.URI.Add(this.PointUri, COS_URI_TEMPLATE);
            a_dataUri.Add(l_dataUri);

            l_dataUri = TOPBase.URI.Add(this.PointUri, ACTIVETIME_URI_TEMPLATE);
            a_dataUri.Add(l_dataUri);

            return TStatus.OK;
        }

        /// <summary>
        /// Loads additional status info
        /// </summary>
        public override TStatus LoadAdditionalStatusInfo()
        {
            TStatus l_status = TStatus.UNKNOWN;

            ArrayList l_dataUri = new ArrayList();
            // each derived point has to overwrite this method and provide the list of uris to read
            l_status = LoadAdditionalStatusInfo_Before(ref l_dataUri);

            TSmartData l_dataSV;
            l_status = PointsLight.ParentDevice.ReadUserConfiguredBatchURI(l_dataUri, out l_dataSV);

            // A failed read or missing data returns before any cached counter is touched, so old
            // values survive.
            if (l_status != TStatus.OK || l_dataSV == null)
            {
                return l_status;
            }

            l_status = LoadAdditionalStatusInfo_After(ref l_dataUri, ref l_dataSV);

            return l_status;
        }

        protected override TStatus LoadAdditionalStatusInfo_After(ref ArrayList a_dataUriList, ref TSmartData a_dataSV)
        {
            try
            {
                foreach (string l_dataUri in a_dataUriList)
                {
                    TSmartValue l_dataSV = a_dataSV.GetSmartValue(l_dataUri);
                    // Entries that are not valid are skipped, so that counter keeps its previous
                    // value.
                    if (TPointUtilitiesInternal.IsValidSmartValue(l_dataSV))
                    {
                        if ((l_dataUri.Contains(COS_URI_TEMPLATE)))
                        {
                            // Direct casts assume Int32 and TimeSpan. A type mismatch throws and
                            // is turned into UNKNOWN by the catch, after earlier entries have
                            // already been stored.
                            m_changeOfStateCount = (Int32)l_dataSV.GetValue();
                        }
                        else if (l_dataUri.Contains(ACTIVETIME_URI_TEMPLATE))
                        {
                            m_activeTime = (TimeSpan)l_dataSV.GetValue();
                        }
                    }
                }

                return TStatus.OK;
            }
            catch (Exception)
            {
                return TStatus.UNKNOWN;
            }
        }
    }
}
