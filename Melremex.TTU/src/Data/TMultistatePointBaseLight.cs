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
    /// Base class for the multistate point.
    /// All multistate points derive from here.
    /// This will hold the items that are common between all multi state
    /// points like state text item and actual value.
    /// </summary>
    internal abstract class TMultistatePointBaseLight : TPointBaseLight, IMultistatePointBaseLight
    {
        #region Public members

        /// <summary>
        /// This is loaded from resources once, when the type is first used.
        /// </summary>
        public static readonly string DEF_FAULT_STATE = TPointUtilities.GetResourceString("s100111");

        #endregion

        /// <summary>
        /// Returns the major type of the point Multistate
        /// </summary>
        public override TPointMajorType MajorType
        {
            get { return TPointMajorType.Multistate; }
        }

        /// <summary>
        /// Gets or sets the value of the point.
        /// This does not return the value string but the index of the value.
        /// </summary>
        internal int ActualValue { get; set; }

        /// <summary>
        /// Used to get the state texts for the Multistate input or output point.
        /// </summary>
        /// <returns>State text item collection</returns>
        public Dictionary<int,String> StateText
        {
            get
            {
                if (this.m_stateText == null)
                {
                    this.m_stateText = new Dictionary<int, string>();
                }
                return this.m_stateText;
            }
            set
            {
                // Assigning null throws here because Count is read. If the texts are equal key for
                // key, the existing dictionary is kept and the new one is dropped.
                if (this.m_stateText.Count != value.Count)
                {
                    this.m_stateText = value;
                    return;
                }

                // The count check has already passed, so any missing key or different text means
                // the new set differs and replaces the old one.
                foreach (int a_key in this.m_stateText.Keys)
                {
                    if(!value.ContainsKey(a_key) || !(this.m_stateText[a_key].Equals(value[a_key])))
                    {
                        this.m_stateText = value;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Value of the point as string
        /// </summary>
        public override string Value
        {
            get 
            {
                // Zero always shows the fault text, even if StateText has an entry for key 0. An
                // index with no text gives an empty string.
                if (ActualValue == 0)
                {
                    return TPointConstants.MULTISTATE_DEF_FAULT_STATE;
                }
                else
                {
                    foreach (KeyValuePair<int, String> entry in StateText)
                    {
                        if (entry.Key == this.ActualValue)
                        {
                            return entry.Value;
                        }
                    }
                }

                return string.Empty;
            }
        }



        /// <summary>
        /// Find state text pointed to by the value param from the list of
        /// state texts
        /// </summary>
        /// <param name="a_value">the value for which the state text is searched</param>
        /// <returns>the state text, or an empty string if none matches</returns>
        public string GetStateTextForValue(int a_value)
        {
            string l_stateText = string.Empty;
            foreach (KeyValuePair<int, String> entry in StateText)
            {
                if (entry.Key == a_value)
                {
                    l_stateText = entry.Value;
                    break;
                }
            }
            return l_stateText;
        }

        #region Protected methods

        protected override void SetValueOnDevice(AppObjectWrite a_appWrite, string a_uri, object a_value)
        {
            int l_index = 0;
            // The first state whose text equals the value wins. If none matches, index 0 is
            // written, which reads back as the fault state.
            foreach (KeyValuePair<Int32, string> entry in this.StateText)
            {
                if (entry.Value.Equals(a_value))
                {
                    l_index = entry.Key;
                    break;
                }
            }

            a_appWrite.AddObject(a_uri, l_index);
        }

        /// <summary>
        /// Refresh the Point Value
        /// </summary>
        protected override TOPBase.TStatus RefreshValue(TObjectModel.TObjectMgr.TSmartValue a_svValue)
        {
            TOPBase.TStatus l_status = TOPBase.TStatus.UNKNOWN;

            if (a_svValue != null && a_svValue.State == TSmartValue.TPropertyStatus.Valid)
            {
                // The cast requires the device to deliver an int. Invalid or null values keep the
                // cached index.
                this.ActualValue = (int)a_svValue.GetValue();
                l_status = TStatus.OK;
            }

            return l_status;
        }

        #endregion
        private Dictionary<int, string> m_stateText = new Dictionary<int, string>();

        /// <summary>
        /// Used to create a lightweight representation of a MultistatePoint.
        /// </summary>
        /// <param name="a_device">Device that contains the point.</param>
        /// <param name="a_pointSV">Point object SV used to create MultistatePoint object</param>
        internal TMultistatePointBaseLight(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
            // These texts come from the full point model's parser. A "value" entry that is missing
            // leaves the index at 0, the fault state.
            this.m_stateText = TMultistatePointBase.GetStateText(a_pointSV);
            if (a_pointSV.Contains("value"))
            {
                ActualValue = (int)a_pointSV.ConstituantSmartValues["value"].GetValue();
            }
        }
    
        protected TMultistatePointBaseLight(TPointDevice a_device, string a_pointUri, string a_pointName) 
            :base(a_device, a_pointUri, a_pointName)
        {}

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
            if (l_status != TStatus.OK || l_dataSV == null)
            {
                return l_status;
            }

            l_status = LoadAdditionalStatusInfo_After(ref l_dataUri, ref l_dataSV);

            return l_status;
        }

        /// <summary>
        /// The base adds no URIs, so for input and value points the batch read runs with an empty
        /// list.
        /// </summary>
        protected override TStatus LoadAdditionalStatusInfo_Before(ref ArrayList a_dataUri)
        {
            return TStatus.OK;
        }

        protected override TStatus LoadAdditionalStatusInfo_After(ref ArrayList a_dataUriList, ref TSmartData a_dataSV)
        {
            return TStatus.OK;
        }
    }
}
