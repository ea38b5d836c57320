/*
 * Models an analog hardware input: it loads its sensor type and filter weight from a smart value,
 * writes its settings back into one, and checks them through a chain of validation handlers. The
 * constructors register the handlers on the validate event; Validate fires that event, whose
 * handlers record each failure message under this point in BrokenRuleList, and then takes its
 * returned status from the base class. ResetHwPoint, for any termination other than TOV, swaps
 * this point in the shared HardwarePoints list for a freshly built default input.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using OPSupport;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;
using Functions;
using Utilities = Functions.Utilities;

namespace Melremex.TTU.Data
{
    internal class TAnalogHwInputPoint : TAnalogHwPointBase, IAnalogHwInputPoint
    {
        #region PrivateData
        /// <summary>
        /// Starts as qNOT_CHOOSEN, which IsValidTerminationType treats like qSWITCH and
        /// SetHwConfigDataToSmartValue uses as the cue to reset the linear points.
        /// </summary>
        private THwInputType m_connectedSensorType = THwInputType.qNOT_CHOOSEN;
        private int m_mode;
        #endregion

        #region Constructors
        /// <summary>
        /// To create a new analog hardware input
        /// </summary>
        /// <param name="a_referenceUri">analog hardware input uri</param>
        /// <param name="a_hwPoints">link container</param>
        public TAnalogHwInputPoint(string a_referenceUri, THwPoints a_hwPoints, TPointType a_pointType = TPointType.NOPOINT)
            : base(a_referenceUri, a_hwPoints, a_pointType)
        {
            // Only registers the rules; nothing is loaded, so the sensor type stays qNOT_CHOOSEN
            // and Filter stays 0 until set.
            InitializeValidationRules();
        }

        /// <summary>
        /// To create an analog hardware input from existing node
        /// </summary>
        /// <param name="a_hwPointSV">smart value of hardware input</param>
        /// <param name="a_hwPoints">link container</param>
        public TAnalogHwInputPoint(TSmartValue a_hwPointSV, IHwPoints a_hwPoints, TPointType a_pointType = TPointType.NOPOINT)
            : base(a_hwPointSV, a_hwPoints, a_pointType)
        {
            InitializeValidationRules();
            // Runs after the base constructor has taken the smart value, and reads only TYPE and
            // FILTER from it.
            UpdateConfigFromSmartValue(a_hwPointSV);
        }

        private void InitializeValidationRules()
        {
			// Handlers run in the order they are added, and IsValidFilterValue clears
			// BrokenRuleList before adding its own failure, so it must stay first or it would
			// erase messages from rules that ran before it.
			validate += new THardwarePointBase.ValidationHandlerDelegate(IsValidFilterValue);
            validate += new THardwarePointBase.ValidationHandlerDelegate(IsValidSensorValues);
            validate += new THardwarePointBase.ValidationHandlerDelegate(IsValidSensorOutputs);
            validate += new THardwarePointBase.ValidationHandlerDelegate(IsSensorHighValueGreaterThanSensorLowValue);
            validate += new THardwarePointBase.ValidationHandlerDelegate(IsValidTerminationType);
        }

        private void UpdateConfigFromSmartValue(TSmartValue a_hwPointSV)
        {
            int l_connectedSensorType;
            // A missing child or a value whose text is not an int leaves the field as it is; a
            // parsed int is cast to THwInputType without a range check, since C# lets any int be
            // cast to an enum.
            if ((a_hwPointSV.Contains(Constants.TYPE)) && (int.TryParse(a_hwPointSV.ConstituantSmartValues[Constants.TYPE].GetValue().ToString(), out l_connectedSensorType)))
            {
                // Assigns the field directly instead of through the setter, so loading does not
                // set Modified.
                m_connectedSensorType = (THwInputType)l_connectedSensorType;
            }

            int l_filter;
            if ((a_hwPointSV.Contains(Constants.FILTER)) && (int.TryParse(a_hwPointSV.ConstituantSmartValues[Constants.FILTER].GetValue().ToString(), out l_filter)))
            {
                Filter = l_filter;
            }
        }

        /// <summary>
        /// To update the hardware point value from the OM
        /// </summary>
        /// <param name="a_hwPointSV"></param>
        protected override void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
            // A null smart value is ignored; for a non-null one only children it already has are
            // written, and none are added.
            if (a_hwPointSV != null)
            {
                // Filter Value
                if (a_hwPointSV.Contains(Constants.FILTER))
                {
                    a_hwPointSV.ConstituantSmartValues[Constants.FILTER].SetValue(Filter);
                }
                if (a_hwPointSV.Contains(Constants.TYPE))
                {
                    a_hwPointSV.ConstituantSmartValues[Constants.TYPE].SetValue(ConnectedSensorType);
                }
                if (ConnectedSensorType == THwInputType.qNOT_CHOOSEN)
                {
                    // With no sensor type chosen, the linear points are replaced by a fresh
                    // TLinearPoints for qNOT_CHOOSEN before being written, so any earlier points
                    // are discarded.
                    LinearPointsImpl = new TLinearPoints(this, THwInputType.qNOT_CHOOSEN);
                }
                // Linear points are written for every type except qTOV, including the reset ones
                // from the step above.
                if (ConnectedSensorType != THwInputType.qTOV)
                {
                    if (a_hwPointSV.Contains(Constants.LINEAR_PTS))
                    {
                        LinearPointsImpl.SetHwConfigDataToSmartValue(a_hwPointSV.ConstituantSmartValues[Constants.LINEAR_PTS]);
                    }
                }
                if (a_hwPointSV.Contains(Constants.DIMENSIONALITY))
                {
                    a_hwPointSV.ConstituantSmartValues[Constants.DIMENSIONALITY].SetValue(Dimensionality);
                }
            }
        }
        #endregion

        #region IAnalogHwInputPoint Members
        public THwInputType ConnectedSensorType
        {
            get
            {
                return m_connectedSensorType;
            }
            set
            {
                // Modified is raised only on a real change; setting the same type again leaves it
                // alone.
                if (m_connectedSensorType != value)
                {
                    m_connectedSensorType = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Plain auto-property: changing it does not set Modified and any int is accepted here; the
        /// 0 to 99 range is enforced only by IsValidFilterValue.
        /// </summary>
        public int Filter
        {
            get;
            set;
        }

        [TSupports("AI,MI", Constants.MODE)]
        public int Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                // to avoid repeated writes only. Reads will not impact anything.
                if (m_mode != value)
                {
                    m_mode = value;
                    Modified = true;
                }
            }
        }

        [TSupports("AI,MI", Constants.RAW_VALUE)]
        public double RawValue
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Overrides the base event, so the handlers added in InitializeValidationRules are held
        /// here and fired by Validate below.
        /// </summary>
        internal override event THardwarePointBase.ValidationHandlerDelegate validate;
        /// <summary>
        /// property to get HwPoint Type
        /// </summary>
        /// <value>hardware point type</value>
        public override THwPointTypes HwPointType
        {
            get { return THwPointTypes.ANALOG_INPUT; }
        }

        /// <summary>
        /// To reset the Hardware point with defaults, if termination changed from sensor to TOV
        /// </summary>
        /// <param name="a_terminationType">New termination string (sensor or TOV)</param>
        /// <remarks>  1. Termination routines are valid only for analog inputs, MI, & UI points (not pressure points)</remarks>
        /// <remarks>  2. This method is called if the terminationType changes (from sensor to TOV and vice-versa)</remarks>
        public override void ResetHwPoint(string a_terminationType)
        {
            // If termination is TOV, there is no need for the change (since TOV 
            // properties are applicable to all Analog input points).
            if (a_terminationType == "TOV")
            {
                return;
            }

            // Reference URIs without the /evox start get it added, e.g. a result of
            // "/hardware/ai/1" becomes "/evox/hardware/ai/1", and that form is used to look up the
            // existing point.
            string l_refUri= TPointUtilities.GetActualRefUri(ReferenceUri);
            if (l_refUri.StartsWith("/evox") == false)
            {
                l_refUri = "/evox" + l_refUri;
            }

            // The replacement is built from a new default smart value of the UC400 analog input
            // contract, so none of this point's settings carry over except the two URIs copied
            // below.
            TSmartValue l_analogHwInptSV = TSmartValueFactory.CreateSmartValue(Contracts.UC400_ANALOG_HW_INPUT_V1);
            IHardwarePointBase l_existingHwPoint = HardwarePoints.GetHwPoint(l_refUri, TPointType.NOPOINT );

            THardwarePointBase l_newHwPoint = new TAnalogHwInputPoint(l_analogHwInptSV, HardwarePoints);
            l_newHwPoint.Modified = true;
            // Copies the unprefixed ReferenceUri, not the /evox form used for the lookup.
            l_newHwPoint.ReferenceUri = this.ReferenceUri;
            l_newHwPoint.ActualHwPointUri = this.ActualHwPointUri;
            // The swap happens only if the looked-up point is in the list; otherwise the new point
            // is dropped. Remove then Add puts it at the end of the list, and this instance itself
            // is left unchanged for any caller still holding it.
            if (HardwarePoints.HwPointList.Contains(l_existingHwPoint))
            {
                HardwarePoints.HwPointList.Remove(l_existingHwPoint);
                HardwarePoints.HwPointList.Add(l_newHwPoint);
            }
        }

        public override TStatus Validate()
        {
            TStatus l_returnValue = TStatus.ERROR;
            // Any exception from a handler or from base.Validate is logged at TRACE level and the
            // result becomes OBJECT_UNKNOWN instead of the exception propagating.
            try
            {
                // perform other rules
                if (validate != null)
                {
                    // fire validation object event
                    validate(new ValidationEventArgs()); 
                }

                // All handlers share one ValidationEventArgs and each overwrites its
                // ErrorDescription; their bool results are discarded, so their only effect is the
                // messages left in BrokenRuleList, and the returned status comes from the base
                // class.
                l_returnValue = base.Validate();
            }
            catch (Exception l_ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TAnalogHwInputPoint.Validate: - {0}", l_ex.Message), Utilities.LogType.TRACE);
                l_returnValue = TStatus.OBJECT_UNKNOWN;
                 
            }
            return l_returnValue;           
        }

        private bool IsValidTerminationType(ValidationEventArgs e)
        {

            bool l_returnStatus = true;

            //( ( THwInputType == switch ) && ( termination != switch ) )
            if((ConnectedSensorType==THwInputType.qNOT_CHOOSEN) || (ConnectedSensorType == THwInputType.qSWITCH))
            {
                // Both an unchosen and a switch sensor type require the point to be referenced by
                // a TERMINATING software point; any other referencing type fails this rule.
                if(ReferencingSwPointType != TPointType.TERMINATING)
                {
                    e.ErrorDescription = TPointUtilities.GetResourceString("HardwareTypeValidationMessage");
                    l_returnStatus = false;
                }
            }

            if (l_returnStatus == false)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    // Appends by copying into an array one longer, e.g. ["a"] becomes ["a",
                    // message]; a first failure for this point creates a one-element entry
                    // instead.
                    string[] l_errorMessage = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(l_errorMessage, 0);
                    l_errorMessage[l_errorMessage.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = l_errorMessage;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return l_returnStatus;


        }

        private bool IsValidFilterValue(ValidationEventArgs e)
        {
            if (BrokenRuleList != null)
            {
                // Clears the failures of every point held in BrokenRuleList, not just this one, so
                // each Validate run starts from an empty list.
                BrokenRuleList.Clear();
            }
            bool l_returnStatus = true;

            // Bounds are inclusive: 0 and 99 pass, -1 and 100 fail.
            if ((Filter < 0) || (Filter > 99))
            {
                e.ErrorDescription = "The value for the Filter Weight must be within the range of 0 to 99";
                l_returnStatus = false;
            }
            if (l_returnStatus == false)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] l_errorMessage = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(l_errorMessage, 0);
                    l_errorMessage[l_errorMessage.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = l_errorMessage;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return l_returnStatus;
        }

        private bool IsValidSensorValues(ValidationEventArgs e)
        {
            bool l_returnStatus = true;
            // Range checks on the linear points apply only to qSENSOR and are skipped when
            // LinearPoints is null.
            if (((IAnalogHwInputPoint)this).ConnectedSensorType == THwInputType.qSENSOR)
            {
                if (LinearPoints != null)
                {
                    // Y1 and Y2 must each lie in -1000000 to 1000000 inclusive; 1000000 passes and
                    // 1000001 fails.
                    if ((LinearPoints.Y1 < -1000000) || (LinearPoints.Y1 > 1000000) || (LinearPoints.Y2 < -1000000) || (LinearPoints.Y2 > 1000000))
                    {
                        e.ErrorDescription = "Sensor Value Low/High must be within the range of -1000000 to 1000000";
                        l_returnStatus = false;
                    }
                }
            }
            if (l_returnStatus == false)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] l_errorMessage = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(l_errorMessage, 0);
                    l_errorMessage[l_errorMessage.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = l_errorMessage;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return l_returnStatus;
        }

 

        private bool IsSensorHighValueGreaterThanSensorLowValue(ValidationEventArgs e)
        {
            bool l_returnStatus = true;
            if (((IAnalogHwInputPoint)this).ConnectedSensorType == THwInputType.qSENSOR && LinearPoints !=null)
            {
                // Equal values pass; only Y1 strictly above Y2, e.g. 80 and 20, fails.
                if (LinearPoints.Y1 > LinearPoints.Y2)
                {
                    e.ErrorDescription = "Sensor Low Value must be lesser than the Sensor High Value";
                    l_returnStatus = false;
                }

            }
            if (l_returnStatus == false)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] l_errorMessage = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(l_errorMessage, 0);
                    l_errorMessage[l_errorMessage.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = l_errorMessage;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return l_returnStatus;
        }

        private bool IsValidSensorOutputs(ValidationEventArgs e)
        {
            bool l_returnStatus = true;
            if (((IAnalogHwInputPoint)this).ConnectedSensorType == THwInputType.qSENSOR)
            {
                if (LinearPoints != null)
                {
                    // X1 and X2 must each lie in 0 to 100000 inclusive; any negative X fails.
                    if ((LinearPoints.X1 < 0.0) || (LinearPoints.X1 > 100000.0) || (LinearPoints.X2 < 0.0) || (LinearPoints.X2 > 100000.0))
                    {
                        e.ErrorDescription = "The Valid Resistance Range is between 0 to 100000";
                        l_returnStatus = false;
                    }
                }
            }
            
            if (l_returnStatus == false)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] l_errorMessage = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(l_errorMessage, 0);
                    l_errorMessage[l_errorMessage.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = l_errorMessage;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return l_returnStatus;

        }
    }
}
