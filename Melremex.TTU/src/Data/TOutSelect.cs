using System;
using TObjectModel.TObjectMgr;
using TObjectModel;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Represents an output selector hardware point and provides methods for updating the 
    /// TSmartValue instances in a TEvoxHwPoints instance using data from the hardware point.
    /// </summary>
    internal class TOutSelect : THardwarePointBase, IOutSelect
    {

        /// <summary>
        /// This points to the output point being referenced
        /// </summary>
        [TSupports("MO", "analogValue")]
        public int AnalogValue
        {
            get;
            private set;
        }

        public bool Enable
        {
            get;
            private set;
        }

        public double StateDelay
        {
            get;
            set;
        }

        public double WarmUpTime
        {
            get;
            set;
        }

        ///<summary>
        ///Specifies the output Selector mode
        ///</summary>
        public OutputSelectorMode SelectorMode { get; private set; }

        /// <summary>
        /// Collection storing all the BO references associated with the stateOutputs.
        /// </summary>
        public IStateOutPutList StateOutputList { get; set; }

        /// <summary>
        /// Collection storing all the BO references associated with the warmupOutputs.
        /// </summary>
        public IWarmUpOutputList WarmUpOutputList { get; set; }

        /// <summary>
        /// Returns the count of the non empty states in StateOutPutList
        /// </summary>
        public int NumberOfStateOutputs
        {
            // Counts only states that have at least one BO, so the result can be smaller than
            // StateOutputList.Count.
            get
            {
                int nNonEmptyStateCount = 0;
                for (int indx = 0; indx < StateOutputList.Count; indx++)
                {
                    if (StateOutputList.GetBOReferenceList(indx).Count > 0)
                    {
                        nNonEmptyStateCount++;
                    }
                }
                return nNonEmptyStateCount;
            }
        }

        /// <summary>
        /// Get the Hardware point type
        /// </summary>
        public override THwPointTypes HwPointType
        {
            get { return THwPointTypes.hwtOutputSelector; }
        }

        /// <summary>
        /// Constructor to instantiate new TOutSelect object representing an output selector hardware point.  The hardware
        /// point will be initialized to default values.  The a_hwPoints object is a reference
        /// to the container object for this new hardware point.
        /// </summary>
        /// <param name="a_referenceUri">URI of the ui hardware point</param>
        /// <param name="a_hwPoints">Reference to container object for this hardware point</param>
        public TOutSelect(string a_referenceUri, IHwPoints a_hwPoints)
            : base(a_referenceUri, a_hwPoints, TPointType.ptPhysical)
        {
            Initialize();
        }

        /// <summary>
        /// Constructor to create a new hardware point from the specified a_hwPointSV that contains an instance
        /// of a TSmartValue representing output selector hardware point. 
        /// </summary>
        /// <param name="a_hwPointSV">TSmartValue with output selector hardware point data from which the new 
        /// TOutSelect instance will be initialized.</param>
        /// <param name="a_hwPoints">Hardware points list containing this instance.</param>
        public TOutSelect(TSmartValue a_hwPointSV, IHwPoints a_hwPoints)
            : this(a_hwPointSV.RelativeURI, a_hwPoints)
        {
            UpdateDataFromSmartValue(a_hwPointSV);
        }

        /// <summary>
        /// Initializes the hardware point and the raw configuration data for this object.
        /// </summary>
        private void Initialize()
        {
            SelectorMode = OutputSelectorMode.Sequence;
            StateOutputList = new TStateOutputList();
            WarmUpOutputList = new TWarmUpOutputList();
        }

        /// <summary>
        /// Configuration data used by this object are updated onto the TSmartValue instance
        /// represented by a_hwPointSV using the TSmartValue methods.
        /// </summary>
        /// <param name="a_hwPointSV">TSmartValue instance that is updated with this object's 
        /// configuration data.</param>
        protected override void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
            //Output Select Tags
            if (a_hwPointSV.Contains("analogValue"))
                a_hwPointSV.ConstituantSmartValues["analogValue"].SetValue(AnalogValue);

            // Enable is forced to true whenever the tag exists, so a point that is saved through
            // this method always comes out enabled.
            if (a_hwPointSV.Contains("enable"))
            {
                Enable = true;
                a_hwPointSV.ConstituantSmartValues["enable"].SetValue(Enable);
            }

            if (a_hwPointSV.Contains("stateDelay"))
            {
                // The device stores the delay in milliseconds while StateDelay holds seconds, so
                // 2.5 s is written as 2500.
                double nStatedelay = StateDelay * 1000d;
                a_hwPointSV.ConstituantSmartValues["stateDelay"].SetValue(nStatedelay);
            }

            if (a_hwPointSV.Contains("warmupTime"))
            {
                // Written in milliseconds like the state delay, so a WarmUpTime of 30 s is written
                // as 30000.
                double nWarmUpTime = WarmUpTime * 1000d;
                a_hwPointSV.ConstituantSmartValues["warmupTime"].SetValue(nWarmUpTime);
            }

            if (a_hwPointSV.Contains("mode"))
            {
                int nMode = (int)SelectorMode;
                a_hwPointSV.ConstituantSmartValues["mode"].SetValue(nMode);
            }

            if (a_hwPointSV.Contains("warmupOutputs"))
            {
                TSmartValue WarmOutputSmartVal = a_hwPointSV.ConstituantSmartValues["warmupOutputs"];

                if ((WarmOutputSmartVal != null) && !(WarmOutputSmartVal is TSmartError))
                {
                    int nWarmUpOutputIndex = 0;
                    // The warm-up list is rebuilt from WarmUpOutputList on every save, so entries
                    // that were removed there also disappear from the device data.
                    WarmOutputSmartVal.ConstituantSmartValues.Clear();
                    foreach (string warmupReferenceUri in WarmUpOutputList)
                    {
                        TSmartValue WarmOutputIndex = TSmartValueFactory.CreateSmartValue(ObixConstants.OBIX_INT);
                        WarmOutputIndex.SetValue(GetIndexFromUri(warmupReferenceUri));
                        // Device entries are keyed from 1, and the same 1-based number is used in
                        // the used-point path, e.g. ".../warmupOutputs/1/".
                        WarmOutputSmartVal.AddSmartValue(++nWarmUpOutputIndex, WarmOutputIndex);
                        string referenceUri = string.Format("{0}{1}/{2}/", ReferenceUri, "warmupOutputs", nWarmUpOutputIndex);
                        // Records which BO each warm-up slot uses, keyed by this selector's own
                        // path, so other code can see that output as taken.
                        HardwarePoints.UsedHwPtList[referenceUri] = warmupReferenceUri;
                    }
                }
            }

            if (a_hwPointSV.Contains("stateOutputs"))
            {
                TSmartValue stateOutSmartVal = a_hwPointSV.ConstituantSmartValues["stateOutputs"];

                if ((stateOutSmartVal != null) && !(stateOutSmartVal is TSmartError))
                {
                    for (int StateListIdx = 0; StateListIdx < StateOutputList.Count; StateListIdx++)
                    {
                        TSmartValue stateSmartVal;
                        // A state may be stored under its numeric index or under an unnamed key;
                        // both are tried before a new empty list is added.
                        string indexString = string.Format("EvoxUnNamed{0}", StateListIdx);
                        if (stateOutSmartVal.Contains(StateListIdx))
                        {
                            stateSmartVal = stateOutSmartVal.GetSmartValue(StateListIdx);
                        }
                        else
                            if (stateOutSmartVal.Contains(indexString))
                                stateSmartVal = stateOutSmartVal.GetSmartValue(indexString);
                            else
                            {
                                stateSmartVal = TSmartValueFactory.CreateSmartValue("obix:list");
                                stateOutSmartVal.AddSmartValue(StateListIdx, stateSmartVal);
                            }
                        // Each state's entries are replaced rather than merged, so the saved state
                        // matches StateOutputList exactly.
                        stateSmartVal.ConstituantSmartValues.Clear();
                        IBOReferenceList references = StateOutputList.GetBOReferenceList(StateListIdx);
                        if (references != null && references.Count > 0)
                        {
                            int boIndex = 0;
                            int stateDisplayIndex = 0;
                            foreach (string reference in references)
                            {
                                TSmartValue smartValue = TSmartValueFactory.CreateSmartValue(ObixConstants.OBIX_INT);
                                smartValue.SetValue(GetIndexFromUri(reference));
                                // Device entries within a state are keyed from 0, while the
                                // used-point path numbers both the state and the output from 1,
                                // e.g. ".../stateOutputs/1/1/" for the first BO of state 0.
                                stateSmartVal.AddSmartValue(boIndex++, smartValue);
                                string referenceUri = string.Format("{0}{1}/{2}/{3}/", ReferenceUri, "stateOutputs"

                                    , StateListIdx + 1, ++stateDisplayIndex);

                                HardwarePoints.UsedHwPtList[referenceUri] = reference;
                            }
                        }
                        else
                            stateSmartVal.State = TSmartValue.TPropertyStatus.pstNotLoaded;
                    }
                }
            }
            // Indicate that this data has been modified since the last time the data
            // was retrieved from the controller.
            Modified = true;
        }

        /// <summary>
        /// Configuration data represented by this object and stored on the TSmartValue instance represented
        /// by a_hwPointSV are updated on this object.
        /// </summary>
        /// <param name="a_hwPointSV">TSmartValue instance from which this object's configuration data is updated.</param>

        private void UpdateDataFromSmartValue(TSmartValue a_hwPointSV)
        {
            if (a_hwPointSV.Contains("analogValue"))
            {
                AnalogValue = (int)a_hwPointSV.ConstituantSmartValues["analogValue"].GetValue();
            }

            if (a_hwPointSV.Contains("enable"))
                Enable = (bool)a_hwPointSV.ConstituantSmartValues["enable"].GetValue();

            if (a_hwPointSV.Contains("stateDelay"))
            {
                // The device value is taken as an integer count of milliseconds and converted to
                // seconds, e.g. 1500 becomes 1.5.
                int nStateDelay = (int)a_hwPointSV.ConstituantSmartValues["stateDelay"].GetValue();
                StateDelay = nStateDelay / 1000d;
            }
            if (a_hwPointSV.Contains("warmupTime"))
            {
                int nWarmUpTime = (int)a_hwPointSV.ConstituantSmartValues["warmupTime"].GetValue();
                WarmUpTime = nWarmUpTime / 1000d;
            }
            if (a_hwPointSV.Contains("mode"))
                SelectorMode = (OutputSelectorMode)(int)a_hwPointSV.ConstituantSmartValues["mode"].GetValue();

            if (a_hwPointSV.Contains("warmupOutputs"))
            {
                TSmartValue warmoutputsSmartVal = a_hwPointSV.ConstituantSmartValues["warmupOutputs"];
                if ((warmoutputsSmartVal != null) && !((TSmartValue)warmoutputsSmartVal is TSmartError))
                {
                    // Warm-up outputs are appended to the existing list without clearing it first,
                    // unlike the state outputs.
                    foreach (TSmartValue smartValue in warmoutputsSmartVal.ConstituantSmartValues.Values)
                    {
                        int outputIdx = (int)smartValue.GetValue();
                        // Only the BO index is stored on the device, so the full reference is
                        // rebuilt here, e.g. 4 becomes "/hardware/bo/4/".
                        string refUri = String.Format("{0}{1}/", "/hardware/bo/", outputIdx);
                        int nWArmUpOutputIndex = WarmUpOutputList.Add(refUri) + 1;
                        string referenceUri = string.Format("{0}{1}/{2}/", ReferenceUri, "warmupOutputs", nWArmUpOutputIndex);
                        HardwarePoints.UsedHwPtList[referenceUri] = refUri;
                    }
                }
            }
            if (a_hwPointSV.Contains("stateOutputs"))
            {
                TSmartValue stateOutputsSmartVal = a_hwPointSV.ConstituantSmartValues["stateOutputs"];
                //clean all the previous state outputs
                StateOutputList.Clear();
                if ((stateOutputsSmartVal != null) && !((TSmartValue)stateOutputsSmartVal is TSmartError))
                {
                    // States are numbered by their position in the device data, not by their keys,
                    // so any gaps in the keys are closed up.
                    int stateNumber = 0;
                    foreach (TSmartValue smartValue in stateOutputsSmartVal.ConstituantSmartValues.Values)
                    {
                        foreach (TSmartValue stateOutSmartVal in smartValue.ConstituantSmartValues.Values)
                        {
                            int outputIdx = (int)stateOutSmartVal.GetValue();
                            string referencePoint = string.Concat("/hardware/bo/", Convert.ToString(outputIdx), "/");
                            int boIndex = StateOutputList.Add(stateNumber, referencePoint);
                            string outputSelectorReference = string.Format("{0}{1}/{2}/{3}/", ReferenceUri, "stateOutputs", stateNumber + 1, boIndex + 1);
                            HardwarePoints.UsedHwPtList[outputSelectorReference] = referencePoint;
                        }
                        stateNumber++;
                    }
                }
            }
        }


        /// <summary>
        /// Takes the last path segment as the BO index, with or without a trailing slash, e.g.
        /// "/hardware/bo/12/" gives 12. The conversion throws if that segment is not a number or
        /// does not fit in a 16-bit integer.
        /// </summary>
        private int GetIndexFromUri(string a_Uri)
        {
            if (a_Uri.EndsWith("/"))
            {
                int lastIndex = a_Uri.LastIndexOf("/");
                a_Uri = a_Uri.Substring(startIndex: 0, length: lastIndex);
            }
            a_Uri = a_Uri.Substring(startIndex: a_Uri.LastIndexOf("/") + 1);
            return Convert.ToInt16(a_Uri);
        }
    }
}
