/*
 * Holds the state shared by universal hardware inputs: filter weight, dimensionality, analog and
 * binary values, and a linear-points set. It reads that state from smart values and writes it
 * back, while Refresh updates only the linear points. TBOReferenceList keeps a duplicate-free
 * ordered list of reference URIs, and TWarmUpOutputList reuses it unchanged. TStateOutputList maps
 * sub-state indices to one such list each, pre-filling a fixed index range at construction.
 */
using System;

using Functions.Utilities;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    #region TUniversalHwInput : THardwarePointBase
    
    /// <summary>
    /// Hardware Description of the property object attached to Universal Inputs
    /// </summary>
    /// 
    internal class TUniversalHwInputBase : THardwarePointBase, IUniversalHwInputBase
    {
        #region data members
        /// <summary>
        /// Created in the constructor, so LinearPoints is non-null after construction unless
        /// LinearPointsImpl is later set to null.
        /// </summary>
        private TLinearPoints m_linearPoints;
        private Int32 m_dimensionality;
        private Int32 m_filter;
        /// <summary>
        /// Validate below invokes this event's handlers before the base check.
        /// </summary>
        internal override event ValidationHandlerDelegate validate;
        #endregion

        #region interface properties
        public override THwPointTypes HwPointType
        {
            get
            {
                return THwPointTypes.UNIVERSAL_INPUT;
            }
        }
        [TSupports("AI,MI,AO,MO", "analogValue")]
        public double AnalogValue
        {
            get; set;
        }
        [TSupports("BI,BO", "binaryValue")]
        public bool BinaryValue
        {
            get; set;
        }


        public Int32 Dimensionality
        {
            get
            {
                return m_dimensionality;
            }
            set
            {
                // Modified is set only on a real change; assigning the same value leaves the point
                // unmodified.
                if (m_dimensionality != value)
                {
                    m_dimensionality = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Read-only view for callers; replacing the set goes through LinearPointsImpl, which does
        /// not set Modified.
        /// </summary>
        public ILinearPoints LinearPoints
        {
            get
            {
                return m_linearPoints;
            }
        }

        internal TLinearPoints LinearPointsImpl
        {
            get
            {
                return m_linearPoints;
            }
            set
            {
                m_linearPoints = value;
            }
        }


        public Int32 Filter
        {
            get
            {
                return m_filter;
            }
            set
            {
                if (m_filter == value)
                {
                    return;
                }
                m_filter = value;
                Modified = true;
            }
        }

        #endregion

        /// <summary>
        /// Every construction path reaches here, so a default TLinearPoints bound to this point
        /// exists before any smart value is read.
        /// </summary>
        public TUniversalHwInputBase(string a_referenceUri, IHwPoints a_hwPoints, TPointType a_pointType = TPointType.STANDARD)
            : base(a_referenceUri, a_hwPoints, a_pointType)
        {
            m_linearPoints = new TLinearPoints(this);
        }

        /// <summary>
        /// Chains to the URI constructor with the smart value's RelativeURI, then reads filter and
        /// dimensionality from the same smart value.
        /// </summary>
        public TUniversalHwInputBase(TSmartValue a_hwPointSV, IHwPoints a_hwPoints, TPointType a_pointType = TPointType.STANDARD)
            : this(a_hwPointSV.RelativeURI, a_hwPoints, a_pointType)
        {
            UpdateConfigFromSmartValue(a_hwPointSV);
        }

        /// <summary>
        /// Fields are set directly so loading does not mark the point Modified; an entry that is
        /// missing or not an integer leaves the field at its current value, 0 for a new point.
        /// </summary>
        private void UpdateConfigFromSmartValue(TSmartValue a_hwPointSV)
        {
            Int32 valueInt;

            //m_filter
            if (a_hwPointSV.Contains("filter"))
            {
                if (Int32.TryParse(a_hwPointSV.ConstituantSmartValues["filter"].GetValue().ToString(), out valueInt))
                {
                    m_filter = valueInt;
                }
            }

            //m_dimensionality
            if (a_hwPointSV.Contains("dimensionality"))
            {
                if (Int32.TryParse(a_hwPointSV.ConstituantSmartValues["dimensionality"].GetValue().ToString(), out valueInt))
                {
                    m_dimensionality = valueInt;
                }
            }
        }

        /// <summary>
        /// Only the linear points are updated; a null smart value, or one without "linearPts",
        /// leaves the point unchanged, and filter and dimensionality are never refreshed here.
        /// </summary>
        public override void Refresh(TSmartValue a_hwPointSV)
        {
            // second check for null sv
            if (a_hwPointSV != null && a_hwPointSV.Contains("linearPts"))
            {
                TSmartValue linearPts = a_hwPointSV.GetSmartValue("linearPts");
                m_linearPoints.UpdateLinearPoints(linearPts);
            }
        }

        /// <summary>
        /// Writes filter and dimensionality only into keys the smart value already has; absent keys
        /// are not created.
        /// </summary>
        protected override void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
            base.SetHwConfigDataToSmartValue(ref a_hwPointSV);

            //Set hwSpecific elements
            //m_filter
            if (a_hwPointSV.Contains("filter"))
            {
                a_hwPointSV.ConstituantSmartValues["filter"].SetValue(Filter);
            }

            //m_dimensionality
            if (a_hwPointSV.Contains("dimensionality"))
            {
                a_hwPointSV.ConstituantSmartValues["dimensionality"].SetValue(Dimensionality);
            }
        }

        /// <summary>
        /// Builds a TUniversalHwInput, not this base type, from an empty template, and swaps it in
        /// only when the point found under the "/evox"-prefixed URI is in the list.
        /// </summary>
        public override void ResetHwPoint(string a_terminationType)
        {
            string strTemp = TPointUtilities.GetActualRefUri(ReferenceUri);
            if (!strTemp.StartsWith("/evox"))
                strTemp = "/evox" + strTemp;
            TSmartValue hwPointSV = TSmartValueFactory.CreateSmartValue("melremex:uc400/universalHwInput_v1/");
            IHardwarePointBase existingPoint = HardwarePoints.GetHwPoint(strTemp, TPointType.STANDARD);
            THardwarePointBase newHwPoint = new TUniversalHwInput(hwPointSV, HardwarePoints, TPointType.STANDARD);
            newHwPoint.ReferenceUri = ReferenceUri;
            newHwPoint.Modified = true;
            if (HardwarePoints.HwPointList.Contains(existingPoint))
            {
                HardwarePoints.HwPointList.Remove(existingPoint);
                HardwarePoints.HwPointList.Add(newHwPoint);
            }
        }

        #region IHardwarePoint Members
        /// <summary>
        /// Runs this class's validation handlers, then the base check; an exception in either is
        /// logged and returns VALIDATION_FAILED.
        /// </summary>
        public override TStatus Validate()
        {
            try
            {
                if (validate != null)
                {
                    validate(new ValidationEventArgs());
                }

                return base.Validate();
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(String.Format("TUniversalHwInput.Validate: - {0}", e.Message), LogType.Error);
                return TStatus.VALIDATION_FAILED;
            }
        }

        #endregion
    }
    #endregion

    #region TWarmUpOutputList

    /// <summary>
    /// Ordered list of reference URIs in which each URI appears at most once.
    /// </summary>
    internal class TBOReferenceList : IBOReferenceList
    {
        readonly System.Collections.Generic.List<string> m_BOReferences = new System.Collections.Generic.List<string>();

        #region IBOReferenceList implementation

        public Int32 Count
        {
            get
            {
                return m_BOReferences.Count;
            }
        }

        /// <summary>
        /// Returns the URI's index whether it was newly added or already present: adding "a", "b",
        /// "a" returns 0, 1, 0 and leaves two entries.
        /// </summary>
        public Int32 Add(string a_BOReferenceUri)
        {
            if (!m_BOReferences.Contains(a_BOReferenceUri))
            {
                m_BOReferences.Add(a_BOReferenceUri);
            }
            return m_BOReferences.IndexOf(a_BOReferenceUri);
        }

        /// <summary>
        /// Removing a URI that is not present does nothing.
        /// </summary>
        public void Remove(string a_BOReferenceUri)
        {
            if (m_BOReferences.Contains(a_BOReferenceUri))
            {
                m_BOReferences.Remove(a_BOReferenceUri);
            }
        }

        public Boolean Contains(string a_BOReferenceUri)
        {
            return m_BOReferences.Contains(a_BOReferenceUri);
        }

        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        public void Clear()
        {
            m_BOReferences.Clear();
        }

        #region IEnumerable<string> Members

        /// <summary>
        /// Returns the live list's enumerator, so changing the list during enumeration makes the
        /// enumerator throw.
        /// </summary>
        System.Collections.Generic.IEnumerator<string> System.Collections.Generic.IEnumerable<string>.GetEnumerator()
        {
            return m_BOReferences.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_BOReferences.GetEnumerator();
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Inherits all behavior from TBOReferenceList unchanged.
    /// </summary>
    internal class TWarmUpOutputList : TBOReferenceList, IWarmUpOutputList
    {
    }
    #endregion

    #region TStateOutputList

    /// <summary>
    /// Maps a sub-state index to its own reference list of URIs.
    /// </summary>
    internal class TStateOutputList : IStateOutPutList
    {
        #region constructors
        public TStateOutputList()
        {
            // Let us load the state output lists inside a dictionary
            m_StateOutpuList = new System.Collections.Generic.Dictionary<int, IBOReferenceList>();
            // Pre-fills keys from eSTOP up to but not including eEvaporatorFreezeCheck; no list
            // exists at eEvaporatorFreezeCheck itself until Add creates one.
            for (int i = (int)ESubStates.eSTOP; i < (int)ESubStates.eEvaporatorFreezeCheck; i++)
            {
                m_StateOutpuList[i] = new TBOReferenceList();
            }
        }
        #endregion
        #region IStateOutPutList implementation

        readonly System.Collections.Generic.Dictionary<int, IBOReferenceList> m_StateOutpuList;

        /// <summary>
        /// Counts state indices, not URIs, including any indices Add created outside the pre-filled
        /// range.
        /// </summary>
        public Int32 Count
        {
            get
            {
                return m_StateOutpuList.Count;
            }
        }

        public Int32 Add(Int32 a_StateIndex, string a_BOReferenceUri)
        {
            // An unknown index gets a new list, so Add can extend the map beyond the pre-filled
            // range; the result is the URI's index within that state's list.
            IBOReferenceList bolist = m_StateOutpuList.ContainsKey(a_StateIndex) ? m_StateOutpuList[a_StateIndex] : new TBOReferenceList();
            int added = bolist.Add(a_BOReferenceUri);
            m_StateOutpuList[a_StateIndex] = bolist;
            return added;

        }

        public void Remove(Int32 a_StateIndex, string a_BOReferenceUri)
        {
            // The dictionary indexer throws KeyNotFoundException for an index with no entry; the
            // null check only guards a null value stored in the map.
            IBOReferenceList referenceList = m_StateOutpuList[a_StateIndex];
            if (referenceList != null)
            {
                referenceList.Remove(a_BOReferenceUri);
            }
        }

        public IBOReferenceList GetBOReferenceList(Int32 a_StateIndex)
        {
            // Throws KeyNotFoundException for an index that was never pre-filled or added.
            return m_StateOutpuList[a_StateIndex];
        }

        /// <summary>
        /// Resets every state to an empty output list.
        /// </summary>
        public void Clear()
        {
            // Replaces only the pre-filled range with new empty lists; entries Add created outside
            // that range keep their URIs.
            for (int i = (int)ESubStates.eSTOP; i < (int)ESubStates.eEvaporatorFreezeCheck; i++)
            {
                m_StateOutpuList[i] = new TBOReferenceList();
            }
        }
        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<Int32, IBOReferenceList>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Int32, IBOReferenceList>>.GetEnumerator()
        {
            return (m_StateOutpuList.GetEnumerator());
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_StateOutpuList.GetEnumerator();
        }
        #endregion
    }
    #endregion
}
