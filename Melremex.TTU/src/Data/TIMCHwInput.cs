/*
 * Models one channel of an IMC device as a hardware point: it reads the channel's settings from a
 * smart-value tree, lets callers edit sensor type, filter, dimensionality and linear scaling
 * points, checks those edits, and writes them back. The constructor and Refresh pick the ioDesc
 * entry whose pointNumber equals the channel number parsed from the reference URI. Save goes the
 * other way, filling numbered nvData entries and one ioDesc description for that channel in the
 * device configuration. Validation runs through the validate event, whose handlers share
 * BrokenRuleList; the first handler clears that list, so registration order matters. Secondary
 * points are read and written only while SecondaryControl is set, and Save records that flag
 * partly as the READONLY state that the constructor later reads back.
 */
using System;
using System.Collections.Generic;
using OPSupport.App;
using Melremex.TTU.Helper;
using OPSupport;

namespace Melremex.TTU.Data
{
    internal class TIMCHwInput : THardwarePointBase, IIMCHwInput
    {
        #region Members
        /// <summary>
        /// 1 is an input and 2 an output as set by SetPointType; Save also handles 3 and 4. The -1
        /// lasts only until the constructor assigns a_PointType.
        /// </summary>
        private int m_PointType = -1;
        /// <summary>
        /// Readonly, yet the constructor may assign it twice: first an empty set, then a set built
        /// from the matching description when that has linearPts. Refresh later updates the same
        /// object in place.
        /// </summary>
        private readonly TLinearPoints m_linearPoints;
        /// <summary>
        /// 255 is not one of the named choices here; validation and Save test (int)255 together
        /// with None as "no sensor type chosen", and it stays so when no matching description is
        /// found.
        /// </summary>
        private TIMCInputType m_connectedSensorType = (TIMCInputType)255;
        private int m_dimensionality;
        private bool m_secondaryControl;
        /// <summary>
        /// Stays null until the constructor finds a description with secondary control on, or
        /// SecondaryControl is set to true.
        /// </summary>
        private TSecondaryPoints m_secLinearPoints;
        /// <summary>
        /// Cache behind ReferencingSwPointType; its getter overwrites it whenever PointType is 1 or
        /// 2.
        /// </summary>
        private TPointType m_swPointType;
        private int m_filter;
        #endregion

        #region Constructors
        internal TIMCHwInput(string a_referenceUri, TObjectModel.TObjectMgr.TSmartValue a_hwPointSV, THwPoints a_hwPoints, int a_PointType)
            : base(a_referenceUri, a_hwPoints, TPointType.NotReferenced)
        {
            // Handlers run in the order they are added. IsValidFilterValue clears BrokenRuleList,
            // so it must stay first, or it would wipe out errors that the later rules have
            // recorded during the same run.
            validate += IsValidFilterValue;
            validate += IsValidTerminationType;
            validate += IsValidSensorRequestValues;
            validate += IsValidSensorOutputs;
            validate += IsValidTransducerLimts;
            validate += IsValidTransducerOutputs;
            validate += IsTransducerLimtLowLessThanHigh;
            // Created before any early return, so LinearPoints is never null, even when
            // a_hwPointSV is null or no description matches.
            m_linearPoints = new TLinearPoints(this);
            // Assigned before the tree is read, so a description without ioType keeps the caller's
            // value; SetPointType overwrites it when ioType is present.
            PointType = a_PointType;
            // With no tree the point keeps sensor type 255, secondary control off, zero
            // dimensionality and empty linear points.
            if ((a_hwPointSV == null))
            {
                return;
            }
            if (a_hwPointSV.Contains("ioDesc"))
            {
                TObjectModel.TObjectMgr.TSmartValue ioDescCompositSmartValue = a_hwPointSV.GetSmartValue("ioDesc");
                if (ioDescCompositSmartValue.ConstituantSmartValues.Count > 0)
                {
                    // Adds an "/evox" prefix when missing and splits on '/', dropping empty
                    // segments, so segment 4 is the channel. For example /imc/devices/2/3 becomes
                    // /evox/imc/devices/2/3, giving evox, imc, devices, 2, 3, so pointNumber is 3.
                    // int.Parse throws if that segment is not numeric.
                    int pointNumber = int.Parse((a_referenceUri.Contains("/evox/") ? a_referenceUri : "/evox" + a_referenceUri).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[4]);
                    // Each constituent is one channel's description on the device; only the one
                    // whose pointNumber matches is used, and the loop ends at the first match.
                    foreach (string key in ioDescCompositSmartValue.ConstituantSmartValues.Keys)
                    {
                        TObjectModel.TObjectMgr.TSmartValue ioDescSV = ioDescCompositSmartValue.ConstituantSmartValues[key];
                        if ((int)ioDescSV.ConstituantSmartValues["pointNumber"].GetValue() != pointNumber)
                        {
                            continue;
                        }
                        // The stored number is cast straight to the enum, so values without a
                        // named member pass through unchanged.
                        m_connectedSensorType = (TIMCInputType)ioDescSV.ConstituantSmartValues["serviceToolType"].GetValue();
                        //Get the point type (Input or Output) from I/o type.
                        SetPointType(ioDescSV);
                        // Get dimensionality.
                        if (ioDescSV.Contains("dimensionality"))
                        {
                            Dimensionality = (int)ioDescSV.ConstituantSmartValues["dimensionality"].GetValue();
                        }
                        //Get secondary control value
                        if (ioDescSV.Contains("secondaryPts"))
                        {
                            // Secondary control is inferred rather than read: Save marks x1
                            // READONLY when secondary control is off, so any other state means it
                            // was on. The field is set directly, so Modified stays false and the
                            // setter's empty TSecondaryPoints is not created.
                            if (ioDescSV.ConstituantSmartValues["secondaryPts"].GetSmartValue("x1").State != TObjectModel.TObjectMgr.TSmartValue.TPropertyStatus.READONLY)
                            {
                                m_secondaryControl = true;
                            }
                        }
                        // linear points.
                        if (ioDescSV.Contains("linearPts"))
                        {
                            m_linearPoints = new TLinearPoints(this, ioDescSV.GetSmartValue("linearPts"));
                        }
                        // Without secondary control the loop ends here and m_secLinearPoints stays
                        // null.
                        if (!SecondaryControl)
                        {
                            break;
                        }
                        {
                            // With secondary control the secondary points are built from the
                            // stored secondaryPts subtree. If the description lacks that key,
                            // m_secondaryControl was never set, so this block is not reached.
                            m_secLinearPoints = new TSecondaryPoints(this, ioDescSV.GetSmartValue("secondaryPts"));
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the stored ioType string to PointType 1 (input) or 2 (output). binarySwitchIn maps
        /// to 1 and binaryOut to 2, so PointType 3 and 4 never come from here. If ioType is absent,
        /// PointType is left unchanged.
        /// </summary>
        private void SetPointType(TObjectModel.TObjectMgr.TSmartValue a_smartValue)
        {
            if (a_smartValue.Contains("ioType"))
            {
                switch (a_smartValue.ConstituantSmartValues["ioType"].GetValue().ToString())
                {
                    case "countsIn":
                    case "resistanceIn":
                    case "voltageIn":
                    case "currentIn":
                    case "binarySwitchIn":
                    case "binaryCounterIn":
                    case "temperatureIn":
                        {
                            PointType = 1;
                            break;
                        }
                    case "binaryOut":
                    case "voltageOut":
                    case "currentOut":
                    case "percentOut":
                        {
                            PointType = 2;
                            break;
                        }
                    // Any ioType string not listed above also gives 1.
                    default:
                        {
                            //by default change it to Input-Point.
                            PointType = 1;
                            break;
                        }
                }
            }
        }
        #endregion

        #region Update Methods
        /// <summary>
        /// Refresh only updates the linear and secondary point values in place. Sensor type, point
        /// type, dimensionality and SecondaryControl keep the values from construction or later
        /// edits. Unlike the constructor, the loop does not break, so every entry with the matching
        /// pointNumber is applied and the last one wins.
        /// </summary>
        public override void Refresh(TObjectModel.TObjectMgr.TSmartValue a_hwPointSV)
        {
            if (a_hwPointSV.Contains("ioDesc"))
            {
                TObjectModel.TObjectMgr.TSmartValue ioDescCompositSmartValue = a_hwPointSV.GetSmartValue("ioDesc");
                if (ioDescCompositSmartValue.ConstituantSmartValues.Count > 0)
                {
                    // Same channel parse as in the constructor, but from the stored ReferenceUri.
                    int pointNumber = int.Parse((ReferenceUri.Contains("/evox/") ? ReferenceUri : "/evox" + ReferenceUri).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[4]);
                    foreach (string key in ioDescCompositSmartValue.ConstituantSmartValues.Keys)
                    {
                        TObjectModel.TObjectMgr.TSmartValue ioDescSV = ioDescCompositSmartValue.ConstituantSmartValues[key];
                        if ((int)ioDescSV.ConstituantSmartValues["pointNumber"].GetValue() != pointNumber)
                        {
                            continue;
                        }

                        // linear points.
                        if (ioDescSV.Contains("linearPts"))
                        {
                            TObjectModel.TObjectMgr.TSmartValue hwLinearPtsSV = ioDescSV.GetSmartValue("linearPts");
                            m_linearPoints.UpdateLinearPoints(hwLinearPtsSV);
                        }
                        // secondary points.
                        if (SecondaryControl)
                        {
                            if (ioDescSV.Contains("secondaryPts"))
                            {
                                TObjectModel.TObjectMgr.TSmartValue hwSecondaryPtsSV = ioDescSV.GetSmartValue("secondaryPts");
                                m_secLinearPoints.UpdateSecondaryPoints(hwSecondaryPtsSV);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Returns one two-digit hex value for a single channel reference. It scans every used
        /// hardware point whose mapped reference contains a_imcRef, and the last match overwrites
        /// earlier ones. With no match it returns the default.
        /// </summary>
        private string GetXM32CommLossConst(string a_imcRef)
        {
            //Default to 17.5 seconds.
            string commLossConst = "11";
            foreach (KeyValuePair<string, string> usedHardwarePointsEntry in HardwarePoints.UsedHwPtList)
            {
                //If used by a software output or input, cycle time must be doubled and 5 seconds must be added.
                if (!usedHardwarePointsEntry.Value.Contains(a_imcRef))
                {
                    continue;
                }
                var linkedSwPoint = HardwarePoints.Parentdevice.Points.GetPoint(usedHardwarePointsEntry.Key);
                // Twice the linked software point's update interval plus five seconds, capped at
                // 255 so it fits in two hex digits. For example, 30 s gives 65, written as "41";
                // 200 s gives 405, which is capped to 255, written as "FF". Convert.ToInt32 rounds
                // fractional seconds to a whole number first.
                int commLossInSec = Math.Min((2 * Convert.ToInt32(linkedSwPoint.UpdateInterval.TotalSeconds)) + 5, 255);
                commLossConst = commLossInSec.ToString("X2");
            }
            return commLossConst;
        }

        /// <summary>
        /// Builds one two-digit hex value per channel 1 to 4, in channel order, and concatenates
        /// them into eight characters, using the default for channels with no linked point. Entries
        /// that TPointUtilities.IsReferenceConfigurable rejects are skipped. An exception is logged
        /// and the characters gathered so far are returned, which can be fewer than eight.
        /// </summary>
        private string GetCommLossConst(string a_baseIMCRef)
        {
            string commLossConstList = string.Empty;
            try
            {
                //IMC has 4 possible channels for input or outputs.
                for (int channelRef = 1; channelRef <= 4; channelRef++)
                {
                    //Default to 17.5 seconds.
                    string commLossConst = "11";
                    // string + int + char builds, for example, "/imc/devices/2/" + 1 + '/' =
                    // "/imc/devices/2/1/". The trailing slash keeps channel 1 from matching
                    // references of channels such as 12.
                    string wildRef = a_baseIMCRef + channelRef + '/';
                    foreach (KeyValuePair<string, string> usedHardwarePointsEntry in HardwarePoints.UsedHwPtList)
                    {
                        //If used by a software output or input, cycle time must be doubled and 5 seconds must be added.
                        //IMC16-S7100 has no feature of comm val timeout val. 
                        if (!TPointUtilities.IsReferenceConfigurable(usedHardwarePointsEntry.Value, usedHardwarePointsEntry.Key, HardwarePoints.Parentdevice) || !usedHardwarePointsEntry.Value.Contains(wildRef))
                        {
                            continue;
                        }
                        var linkedSwPoint = HardwarePoints.Parentdevice.Points.GetPoint(usedHardwarePointsEntry.Key);
                        int commLossInSec = Math.Min((2 * Convert.ToInt32(linkedSwPoint.UpdateInterval.TotalSeconds)) + 5, 255);
                        commLossConst = commLossInSec.ToString("X2");
                    }
                    // Example: only channel 2 linked, to a point updating every 10 s, gives 25,
                    // "19", so the list is "11191111".
                    commLossConstList += commLossConst;
                }
            }
            catch (Exception exc)
            {
                TPointUtilities.Log.writeLog(string.Format("TIMCHwInput.GetCommLossConst: - {0}", exc.Message), Functions.Utilities.LogType.Error);
            }
            return commLossConstList;
        }
        /// <summary>
        /// This function will convert the coefficient values to their corresponding hex value seperated by space. 
        /// </summary>
        /// <param name="inputType"></param>
        /// <returns></returns>
        private string CreateIOParmCoefficientString(TIMCInputType inputType)
        {
            String returnValue = null;

            switch (inputType)
            {
                case TIMCInputType.SchaevitzLVDT:
                    returnValue = EncodeFloat(0.000000001031330f)
                                + EncodeFloat(0.000007775770f)
                                + EncodeFloat(0.243785870f)
                                + EncodeFloat(-252.589740000f);
                    break;
                case TIMCInputType.SchaevitzLVIT:
                    returnValue = EncodeFloat(0.0000000007939576f)
                                + EncodeFloat(0.000007325216f)
                                + EncodeFloat(0.238803600f)
                                + EncodeFloat(-246.920000000f);
                    break;
                case TIMCInputType.SchaevitzHATS:
                    returnValue = EncodeFloat(0.000000003711655f)
                                + EncodeFloat(-0.000041012750f)
                                + EncodeFloat(0.238601200f)
                                + EncodeFloat(-201.426700000f);
                    break;
                case TIMCInputType.SchaevitzL2K:
                    returnValue = EncodeFloat(0.000000046851130f)
                                + EncodeFloat(-0.000228817800f)
                                + EncodeFloat(0.571703400f)
                                + EncodeFloat(-368.602400000f);
                    break;
                case TIMCInputType.SchaevitzHSCA:
                    // The second constant is zero for these four types; it still adds "00000000",
                    // so every result keeps four fields.
                    returnValue = EncodeFloat(0.00000008662093f)
                                + EncodeFloat(0)
                                + EncodeFloat(0.00023444840f)
                                + EncodeFloat(0.00112698840f);
                    break;
                case TIMCInputType.SchaevitzHSCR:
                    returnValue = EncodeFloat(0.000000103216080f)
                                + EncodeFloat(0)
                                + EncodeFloat(0.000237864150f)
                                + EncodeFloat(0.001470324700f);
                    break;
                case TIMCInputType.ValcomVPT1001:
                    returnValue = EncodeFloat(0.00000007389425f)
                                + EncodeFloat(0)
                                + EncodeFloat(0.000228416830f)
                                + EncodeFloat(0.000611507300f);
                    break;
                case TIMCInputType.ValcomVPT3001:
                    returnValue = EncodeFloat(0.000000093708050f)
                                + EncodeFloat(0)
                                + EncodeFloat(0.000213118230f)
                                + EncodeFloat(0.001152381800f);
                    break;
            }
            return returnValue;
        }
        /// <summary>
        /// Encodes each float value as hex, most significant byte first.
        /// </summary>
        /// <param name="flt"></param>
        /// <returns></returns>
        private string EncodeFloat(float flt)
        {
            // BitConverter returns the bytes in host order. On a little-endian host the least
            // significant byte is at index 0, so reading indices 3 down to 0 gives
            // most-significant-first hex. For example, 1.0f has bytes 00 00 80 3F and becomes
            // "3F800000".
            Byte[] flarray = BitConverter.GetBytes(flt);
            string strLittleEndian = flarray[3].ToString("X2") + flarray[2].ToString("X2") + flarray[1].ToString("X2") + flarray[0].ToString("X2");
            return strLittleEndian;
        }

        public override void ResetHwPoint(string a_terminationType)
        {
            // a_terminationType is not used. The stored description of this point is removed
            // through the device configuration, and nothing happens while HardwarePoints is null.
            if (HardwarePoints != null)
            {
                HardwarePoints.Parentdevice.Points.AppConfig.IMCDeviceConfig.RemoveDescriptionForPoint(ReferenceUri, true);
            }
        }

        public override TOPBase.TStatus Validate()
        {
            try
            {
                // Raises every rule handler with one shared argument object. The bool returned by
                // the multicast call is discarded, so failures are recorded only in
                // BrokenRuleList. The returned status is whatever base.Validate() gives, and an
                // exception from any rule is logged and reported as ERROR_UNKNOWN.
                if (validate != null)
                {
                    validate(new ValidationEventArgs());
                }
                return base.Validate();
            }
            catch (Exception exc)
            {
                TPointUtilities.Log.writeLog(string.Format("TIMCHwInput.Validate: - {0}", exc.Message), Functions.Utilities.LogType.Error);
                return TOPBase.TStatus.ERROR_UNKNOWN;
            }
        }

        private bool IsValidFilterValue(ValidationEventArgs e)
        {
            // Clears the whole list, entries for all keys and not only this point, so each run
            // starts empty. This is why this handler is registered first.
            if (BrokenRuleList != null)
            {
                BrokenRuleList.Clear();
            }
            bool isPropertyValid = true;

            // Inclusive range: 0 and 100 pass, -1 and 101 fail.
            if (Filter < 0 || Filter > 100)
            {
                e.ErrorDescription = "The value for the Filter Weight must be within the range of 0 to 100";
                isPropertyValid = false;
            }
            if (!isPropertyValid)
            {
                // The append pattern shared by every rule: grow this point's message array by one,
                // copy the old messages, and put the new one last. Messages from earlier rules in
                // the same run stay in registration order.
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] errorArray = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(errorArray, 0);
                    errorArray[errorArray.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = errorArray;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            // Success overwrites ErrorDescription. After the whole chain the shared argument
            // reflects only the last rule, so callers must read failures from BrokenRuleList.
            e.ErrorDescription = "No Error !";
            return isPropertyValid;
        }

        private bool IsValidTerminationType(ValidationEventArgs e)
        {
            bool isPropertyValid = true;

            // If the termination type is BINARY_SWITCH, then the referenced software point must be BINARY_INPUT.
            if (((int)ConnectedSensorType == 255 || ConnectedSensorType == TIMCInputType.None) && (ReferencingSwPointType != TPointType.BINARY_INPUT))
            {
                e.ErrorDescription = TPointUtilities.GetResourceString("s100169");
                isPropertyValid = false;
            }
            if (!isPropertyValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] errorArray = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(errorArray, 0);
                    errorArray[errorArray.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = errorArray;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            e.ErrorDescription = "No Error !";
            return isPropertyValid;
        }

        private bool IsValidSensorRequestValues(ValidationEventArgs e)
        {
            bool isPropertyValid = true;

            // Check the sensor request outside range error..
            if ((ConnectedSensorType == TIMCInputType.CurrentRange || ConnectedSensorType == TIMCInputType.VoltageRange) && (LinearPoints != null))
            {
                if (LinearPoints.X1 < -1000000 || LinearPoints.X1 > 1000000 ||
                    LinearPoints.X2 < -1000000 || LinearPoints.X2 > 1000000)
                {
                    e.ErrorDescription = "Sensor Request Low/High must be within the range of -1000000 to 1000000";
                    isPropertyValid = false;
                }

            }
            if (!isPropertyValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] errorArray = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(errorArray, 0);
                    errorArray[errorArray.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = errorArray;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            e.ErrorDescription = "No Error !";
            return isPropertyValid;
        }

        private bool IsValidSensorOutputs(ValidationEventArgs e)
        {
            bool isPropertyValid = true;

            // Check the sensor output values outside range error..
            if (ConnectedSensorType == TIMCInputType.VoltageRange && (LinearPoints != null))
            {
                if (SecondaryControl)
                {
                    // Y1 Value
                    if (SecLinearPoints.Y1 < 0 || SecLinearPoints.Y1 > 10 ||

                         // Y2 Value
                         SecLinearPoints.Y2 < 0 || SecLinearPoints.Y2 > 10)
                    {
                        e.ErrorDescription = "The Valid Output Voltage Range is between 0 to 10";
                        isPropertyValid = false;
                    }
                }
                else if (PointType == 1)
                {
                    if (LinearPoints.X1 < 0 || LinearPoints.X1 > 10 ||

                        // X2 Value
                        LinearPoints.X2 < 0 || LinearPoints.X2 > 10)
                    {
                        e.ErrorDescription = "The Valid Output Voltage Range is between 0 to 10";
                        isPropertyValid = false;
                    }
                }
                else if (PointType == 2)
                {
                    if (LinearPoints.Y1 < 0 || LinearPoints.Y1 > 10 ||

                         // Y2 Value
                         LinearPoints.Y2 < 0 || LinearPoints.Y2 > 10)
                    {
                        e.ErrorDescription = "The Valid Output Voltage Range is between 0 to 10";
                        isPropertyValid = false;
                    }
                }
            }
                // Check the sensor output values outside range error..
            else if (ConnectedSensorType == TIMCInputType.CurrentRange && (LinearPoints != null))
            {
                if (SecondaryControl)
                {
                    if (SecLinearPoints.Y1 < 0 || SecLinearPoints.Y1 > 20 || // Y1 value
                        SecLinearPoints.Y2 < 0 || SecLinearPoints.Y2 > 20) // Y2 Value
                    {
                        e.ErrorDescription = "The Valid Current Range is between 0 to 20";
                        isPropertyValid = false;
                    }
                }
                else if (PointType == 1)
                {
                    if (LinearPoints.X1 < 0 || LinearPoints.X1 > 20 ||
                        LinearPoints.X2 < 0 || LinearPoints.X2 > 20)
                    {
                        e.ErrorDescription = "The Valid Output Current Range is between 0 to 20";
                        isPropertyValid = false;
                    }
                }
                else if (PointType == 2)
                {
                    if (LinearPoints.Y1 < 0 || LinearPoints.Y1 > 20 || LinearPoints.Y2 < 0 || LinearPoints.Y2 > 20)
                    {
                        e.ErrorDescription = "The Valid Output Current Range is between 0 to 20";
                        isPropertyValid = false;
                    }
                }
            }

            if (!isPropertyValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] errorArray = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(errorArray, 0);
                    errorArray[errorArray.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = errorArray;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            e.ErrorDescription = "No Error !";
            return isPropertyValid;
        }
        
        private bool IsValidTransducerLimts(ValidationEventArgs e)
        {
            bool isPropertyValid = true;

            // Check the Transducer Limits outside range error..
            if ((ConnectedSensorType == TIMCInputType.CurrentRange ||
                ConnectedSensorType == TIMCInputType.VoltageRange) &&
                SecondaryControl)
            {
                if (SecLinearPoints != null)
                {
                    if (Helper.TUnitsHelper.GetDisplayUnit(OPSupport.Dimensionality.pressure)
                        .Contains("psi"))
                    {
                        if (SecLinearPoints.X1 < 0 || SecLinearPoints.X1 > 50 ||
                            SecLinearPoints.X2 < 0 || SecLinearPoints.X2 > 50)
                        {
                            e.ErrorDescription = "The Transducer Limit Low/High Value Range is between 0 to 50 psi";
                            isPropertyValid = false;
                        }
                    }
                    else if (Helper.TUnitsHelper.GetDisplayUnit(OPSupport.Dimensionality.pressure)
                        .Contains("kPa"))
                    {
                        if (SecLinearPoints.X1 < 0 || SecLinearPoints.X1 > 344.7 ||
                            SecLinearPoints.X2 < 0 || SecLinearPoints.X2 > 344.7)
                        {
                            e.ErrorDescription = "The Transducer Limit Low/High Value Range is between 0 to 344.7 kPa";
                            isPropertyValid = false;
                        }
                    }
                }
            }

            if (!isPropertyValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] errorArray = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(errorArray, 0);
                    errorArray[errorArray.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = errorArray;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            e.ErrorDescription = "No Error !";
            return isPropertyValid;
        }

        private bool IsValidTransducerOutputs(ValidationEventArgs e)
        {
            bool isPropertyValid = true;

            // Check the Transducer Limits outside range error..
            if ((ConnectedSensorType == TIMCInputType.CurrentRange ||
                ConnectedSensorType == TIMCInputType.VoltageRange) &&
                SecondaryControl)
            {
                if (SecLinearPoints != null && (PointType == 2))
                {
                    if (Helper.TUnitsHelper.GetDisplayUnit(OPSupport.Dimensionality.pressure)
                        .Contains("psi"))
                    {
                        if (LinearPoints.Y1 < 0 || LinearPoints.Y1 > 50 ||
                            LinearPoints.Y2 < 0 || LinearPoints.Y2 > 50)
                        {
                            e.ErrorDescription = "The Transducer Output Low/High Value Range is between 0 to 50 psi";
                            isPropertyValid = false;
                        }
                    }
                    else if (Helper.TUnitsHelper.GetDisplayUnit(OPSupport.Dimensionality.pressure)
                        .Contains("kPa"))
                    {
                        if (LinearPoints.Y1 < 0 || LinearPoints.Y1 > 344.7 ||
                            LinearPoints.Y2 < 0 || LinearPoints.Y2 > 344.7)
                        {
                            e.ErrorDescription = "The Transducer Output Low/High Value Range is between 0 to 344.7 kPa";
                            isPropertyValid = false;
                        }
                    }
                }
            }

            if (!isPropertyValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] errorArray = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(errorArray, 0);
                    errorArray[errorArray.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = errorArray;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            e.ErrorDescription = "No Error !";
            return isPropertyValid;
        }

        private bool IsTransducerLimtLowLessThanHigh(ValidationEventArgs e)
        {
            bool isPropertyValid = true;

            if ((ConnectedSensorType == TIMCInputType.CurrentRange ||
                ConnectedSensorType == TIMCInputType.VoltageRange) &&
                SecondaryControl)
            {
                // Equal limits pass; only low above high fails. For example, X1 = 20 with X2 = 10
                // is rejected.
                if (SecLinearPoints != null && SecLinearPoints.X1 > SecLinearPoints.X2)
                {
                    e.ErrorDescription = "Transducer Limit Low Value Should be less than its Transducer Limit High Value";
                    isPropertyValid = false;
                }
            }

            if (!isPropertyValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] errorArray = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(errorArray, 0);
                    errorArray[errorArray.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = errorArray;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            e.ErrorDescription = "No Error !";
            return isPropertyValid;
        }
        #endregion

        #region IIMCHwInput Members
        public override THwPointTypes HwPointType
        {
            // Fixed value, whatever the channel or sensor type.
            get { return THwPointTypes.IMCHardwareInput; }
        }

        [TSupports("AI,AO,MO", "analogValue")]
        public double AnalogValue { get; set; }

        [TSupports("BI,BO", "binaryValue")]
        public bool BinaryValue { get; set; }

        /// <summary>
        /// Overrides the base event. The constructor subscribes every rule handler to it, and
        /// Validate raises it.
        /// </summary>
        internal override event ValidationHandlerDelegate validate;

        public TIMCInputType ConnectedSensorType
        {
            get { return m_connectedSensorType; }
            set
            {
                // Modified is set only on a real change; assigning the current value leaves it
                // untouched. Dimensionality and Filter follow the same rule.
                if (m_connectedSensorType == value)
                {
                    return;
                }
                m_connectedSensorType = value;
                Modified = true;
            }
        }

        public int Dimensionality
        {
            get { return m_dimensionality; }
            set
            {
                if (m_dimensionality == value)
                {
                    return;
                }
                m_dimensionality = value;
                Modified = true;
            }
        }

        public ILinearPoints LinearPoints { get { return m_linearPoints; } }

        public int Filter
        {
            get { return m_filter; }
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

        public int PointType
        {
            get
            {
                return m_PointType;
            }
            // Unlike the other setters, this neither sets Modified nor checks the range; Save
            // treats values other than 1 to 4 as using the defaults.
            set
            {
                m_PointType = value;
            }
        }

        public override TPointType ReferencingSwPointType
        {
            get
            {
                // For PointType 1 or 2 the getter derives the type and overwrites the cached
                // field, so a value given to the setter survives only for other PointTypes.
                switch (m_PointType)
                {
                    case 1:
                        {
                            m_swPointType = TPointType.ANALOG_INPUT;
                            break;
                        }
                    case 2:
                        {
                            m_swPointType = TPointType.ANALOG_OUTPUT;
                            break;
                        }
                }
                return m_swPointType;
            }
            set
            {
                m_swPointType = value;
            }
        }

        public bool SecondaryControl
        {
            get { return m_secondaryControl; }
            // Modified is set on every assignment, even an unchanged one. Turning secondary
            // control on creates an empty set of secondary points if none exists; turning it off
            // keeps the existing set so that its values return if it is switched on again.
            set
            {
                m_secondaryControl = value;
                if (m_secondaryControl && SecLinearPoints == null)
                {
                    m_secLinearPoints = new TSecondaryPoints(this);
                }
                Modified = true;
            }
        }
        public ISecondaryPoints SecLinearPoints { get { return m_secLinearPoints; } }
        #endregion

        /// <summary>
        /// This function will Set HW point configuration
        /// </summary>
        protected override void SetHwConfigDataToSmartValue(ref TObjectModel.TObjectMgr.TSmartValue a_hwPointSV)
        {
            // Base fields are written first; then only keys that already exist in the tree are
            // written, and missing keys are skipped without error.
            base.SetHwConfigDataToSmartValue(ref a_hwPointSV);
            if (a_hwPointSV.Contains("type"))
            {
                a_hwPointSV.ConstituantSmartValues["type"].SetValue(ConnectedSensorType);
            }
            if (a_hwPointSV.Contains("filter"))
            {
                a_hwPointSV.ConstituantSmartValues["filter"].SetValue(Filter);
            }
            if (a_hwPointSV.Contains("dimensionality"))
            {
                a_hwPointSV.ConstituantSmartValues["dimensionality"].SetValue(Dimensionality);
            }
        }

        /// <summary>
        /// This function will Save all  Hwpoint Configuration
        /// </summary>
        public override void Save()
        {
            // Everything below goes through the device configuration of the parent device, so
            // HardwarePoints and its parent must be set before Save is called.
            AppIMCDeviceConfig imcDeviceConfig = HardwarePoints.Parentdevice.Points.AppConfig.IMCDeviceConfig;

            #region Update the input / output point in nvdata

            string pointReferenceUri = ReferenceUri;
            if (!pointReferenceUri.Contains("/evox/"))
            {
                pointReferenceUri = "/evox" + pointReferenceUri;
            }
            // The same URI parse as the constructor: segment 3 is the device number and segment 4
            // the channel.
            string[] device = pointReferenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string imcConfigDeviceListKey = "/evox/imc/config/" + device[3] + "/";
            int pointNumber = int.Parse(device[4]);
            // Defaults used when no branch below matches, for example PointType 1 with sensor type
            // 255 or None, or PointType 2 with a sensor other than a range type.
            string ioTypeConfigVal = "05";
            string ioTypeStr = "temperatureIn";
            int ioParamVal = 255;
            string coefficientString = null;

            TObjectModel.TObjectMgr.TSmartValue imcConfigDeviceSV = imcDeviceConfig.IMCConfigDeviceList.GetSmartValue(imcConfigDeviceListKey);

            // Returns before anything is written, so neither nvData nor the description changes.
            if (imcConfigDeviceSV == null)
            {
                //This Point's Device Configuration is not initialized.
                return;
            }

            //Calculate the LogicalId.
            int imcInputOutputLogicalId = 256 * (128 + int.Parse(device[3]))
                                            + pointNumber;
            // The logical id computed above is 256 * (128 + device) + channel. For device 2,
            // channel 3 that is 256 * 130 + 3 = 33283, which the "X4" conversion below writes as
            // "8203".
            TObjectModel.TObjectMgr.TSmartValue imcNvDataSV = imcConfigDeviceSV.GetSmartValue("nvData");
            if (PointType == 1)
            {
                // Each input sensor family chooses three things together: the ioType text for the
                // description, the two-digit config code for nvData and a parameter value. The
                // Schaevitz and Valcom groups share the temperatureIn text but differ in code
                // ("06" or "07"), and only they carry coefficients.
                if (ConnectedSensorType == TIMCInputType.Thermistor10K ||
                     ConnectedSensorType == TIMCInputType.Thermistor20K)
                {
                    ioTypeStr = "resistanceIn";
                    ioTypeConfigVal = "01";
                    ioParamVal = 10;
                }
                else if (ConnectedSensorType == TIMCInputType.VoltageRange)
                {
                    ioTypeStr = "voltageIn";
                    ioTypeConfigVal = "02";
                    ioParamVal = 40;
                }
                else if (ConnectedSensorType == TIMCInputType.CurrentRange)
                {
                    ioTypeStr = "currentIn";
                    ioTypeConfigVal = "03";
                    ioParamVal = 80;
                }
                else if (ConnectedSensorType == TIMCInputType.Discrete)
                {
                    ioTypeStr = "binaryCounterIn";
                    ioTypeConfigVal = "05";
                    ioParamVal = 1;
                }
                else if (ConnectedSensorType == TIMCInputType.SchaevitzLVDT ||
                    ConnectedSensorType == TIMCInputType.SchaevitzLVIT ||
                    ConnectedSensorType == TIMCInputType.SchaevitzHATS ||
                    ConnectedSensorType == TIMCInputType.SchaevitzL2K)
                {
                    ioTypeStr = "temperatureIn";
                    ioTypeConfigVal = "06";
                    ioParamVal = 28;
                    // A null result leaves coefficientString null, which later removes the
                    // channel's coefficient entry.
                    string cstr = this.CreateIOParmCoefficientString(ConnectedSensorType);
                    if (cstr != null)
                    {
                        coefficientString = cstr;
                    }
                }
                else if (ConnectedSensorType == TIMCInputType.SchaevitzHSCA ||
                    ConnectedSensorType == TIMCInputType.SchaevitzHSCR ||
                    ConnectedSensorType == TIMCInputType.ValcomVPT1001 ||
                    ConnectedSensorType == TIMCInputType.ValcomVPT3001)
                {
                    ioTypeStr = "temperatureIn";
                    ioTypeConfigVal = "07";
                    ioParamVal = 28;
                    string cstr = this.CreateIOParmCoefficientString(ConnectedSensorType);
                    if (cstr != null)
                    {
                        coefficientString = cstr;
                    }
                }
            }
            else if (PointType == 2)
            {
                // Outputs handle only voltage and current ranges, with parameter 0. Other sensor
                // types keep the defaults.
                if (ConnectedSensorType == TIMCInputType.VoltageRange)
                {
                    ioTypeStr = "voltageOut";
                    ioParamVal = 0;
                    ioTypeConfigVal = "08";
                }
                else if (ConnectedSensorType == TIMCInputType.CurrentRange)
                {
                    ioTypeStr = "currentOut";
                    ioParamVal = 0;
                    ioTypeConfigVal = "09";
                }
            }
            else if (PointType == 3)
            {
                // PointType 3 and 4 do not depend on the sensor type.
                ioTypeConfigVal = "04";
                ioTypeStr = "binarySwitchIn";
                ioParamVal = 1;
            }
            else if (PointType == 4)
            {
                ioTypeStr = "binaryOut";
            }
            // For binaryOut, entries 22 to 24 get fixed values. The same keys hold the ioType
            // codes of channels 1 to 3 on the other path, so whichever Save runs last for the
            // device decides their content.
            if (PointType == 4)
            {
                imcDeviceConfig.SetConfigurationData(
                    "22", ref imcNvDataSV, imcDeviceConfig.PopulateConfigData(22, "01"));
                imcDeviceConfig.SetConfigurationData(
                    "23", ref imcNvDataSV, imcDeviceConfig.PopulateConfigData(23, "0A"));
                imcDeviceConfig.SetConfigurationData(
                    "24", ref imcNvDataSV, imcDeviceConfig.PopulateConfigData(24, "0F"));
            }
           
            //The base reference string of this imc
            string baseIMCRef = "/imc/devices/" + device[3] + "/";
            // Reference of this single channel, for example "/imc/devices/2/3/", used for the
            // binaryOut communication-loss value.
            string xm32Ref = baseIMCRef + pointNumber + '/';
            // Entry 17 holds the list for all four channels and is rewritten on every save that is
            // not binaryOut, whichever channel is saved.
            if (PointType != 4)
            {
                // Set comm Loss constant in NvData.
                string commLossConstList = GetCommLossConst(baseIMCRef);
                imcDeviceConfig.SetConfigurationData("17", ref imcNvDataSV,
                                                         imcDeviceConfig.PopulateConfigData(17, commLossConstList));
            }
            
            // Key layout for channel n from 1 to 4. For non-binaryOut points: ioType code at 21+n,
            // logical id at 5+2n, parameter at 17+n and coefficients at 25+n. For binaryOut:
            // logical id at both 5+2n and 13+2n, and the communication-loss value at 24+n.
            // Channels outside 1 to 4 get no per-channel entries, but their description is still
            // saved.
            if (pointNumber == 1)
            {
                if (PointType == 4)
                {
                    imcDeviceConfig.SetConfigurationData("7", ref imcNvDataSV,
                    imcDeviceConfig.PopulateConfigData(7, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("15", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(15, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("25", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(25, GetXM32CommLossConst(xm32Ref)));
                }
                else
                {
                    imcDeviceConfig.SetConfigurationData("22", ref imcNvDataSV,
                     imcDeviceConfig.PopulateConfigData(22, ioTypeConfigVal));
                    imcDeviceConfig.SetConfigurationData("7", ref imcNvDataSV,
                     imcDeviceConfig.PopulateConfigData(7, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    // The parameter is written as four hex digits: 255 gives "00FF", 40 gives
                    // "0028" and 10 gives "000A".
                    imcDeviceConfig.SetConfigurationData("18", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(18, AppIMCDeviceConfig.ConvertIntToHex(ioParamVal, "X4")));

                    if (coefficientString != null)
                    {
                        imcDeviceConfig.SetConfigurationData("26", ref imcNvDataSV,
                            imcDeviceConfig.PopulateConfigData(26, coefficientString));
                    }
                    else
                    {
                        // Removing the entry keeps coefficients left by an earlier sensor type
                        // from staying on a channel that now has none.
                        imcDeviceConfig.RemoveConfigurationDataIfExists("26", ref imcNvDataSV);

                    }
                }
            }
            else if (pointNumber == 2)
            {
                if (PointType == 4)
            	{
                    imcDeviceConfig.SetConfigurationData("9", ref imcNvDataSV,
                    imcDeviceConfig.PopulateConfigData(9, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    // Entry 17 is also where the four-channel list goes on the other path; a later
                    // save of another channel on this device overwrites whichever was written
                    // first.
                    imcDeviceConfig.SetConfigurationData("17", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(17, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("26", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(26, GetXM32CommLossConst(xm32Ref)));
                }
                else
                {
                    imcDeviceConfig.SetConfigurationData("23", ref imcNvDataSV,
                     imcDeviceConfig.PopulateConfigData(23, ioTypeConfigVal));
                    imcDeviceConfig.SetConfigurationData("9", ref imcNvDataSV,
                     imcDeviceConfig.PopulateConfigData(9, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("19", ref imcNvDataSV,
                    imcDeviceConfig.PopulateConfigData(19, AppIMCDeviceConfig.ConvertIntToHex(ioParamVal, "X4")));

                    if (coefficientString != null)
                    {
                        imcDeviceConfig.SetConfigurationData("27", ref imcNvDataSV,
                            imcDeviceConfig.PopulateConfigData(27, coefficientString));
                    }
                    else
                    {
                        imcDeviceConfig.RemoveConfigurationDataIfExists("27", ref imcNvDataSV);

                    }
                }
            }
            else if (pointNumber == 3)
            {
                if (PointType == 4)
            	{
                    imcDeviceConfig.SetConfigurationData("11", ref imcNvDataSV,
                    imcDeviceConfig.PopulateConfigData(11, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("19", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(19, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("27", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(27, GetXM32CommLossConst(xm32Ref)));
                }
                else
                {
                    imcDeviceConfig.SetConfigurationData("24", ref imcNvDataSV,
                     imcDeviceConfig.PopulateConfigData(24, ioTypeConfigVal));
                    imcDeviceConfig.SetConfigurationData("11", ref imcNvDataSV,
                     imcDeviceConfig.PopulateConfigData(11, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("20", ref imcNvDataSV,
                    imcDeviceConfig.PopulateConfigData(20, AppIMCDeviceConfig.ConvertIntToHex(ioParamVal, "X4")));

                    if (coefficientString != null)
                    {
                        imcDeviceConfig.SetConfigurationData("28", ref imcNvDataSV,
                            imcDeviceConfig.PopulateConfigData(28, coefficientString));
                    }
                    else
                    {
                        imcDeviceConfig.RemoveConfigurationDataIfExists("28", ref imcNvDataSV);
                    }
                }
            }
            else if (pointNumber == 4)
            {
                if (PointType == 4)
            	{
                    imcDeviceConfig.SetConfigurationData("13", ref imcNvDataSV,
                    imcDeviceConfig.PopulateConfigData(13, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("21", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(21, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("28", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(28, GetXM32CommLossConst(xm32Ref)));
                }
                else
                {
                    imcDeviceConfig.SetConfigurationData("25", ref imcNvDataSV,
                imcDeviceConfig.PopulateConfigData(25, ioTypeConfigVal));
                    imcDeviceConfig.SetConfigurationData("13", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(13, AppIMCDeviceConfig.ConvertIntToHex(imcInputOutputLogicalId, "X4")));
                    imcDeviceConfig.SetConfigurationData("21", ref imcNvDataSV,
                        imcDeviceConfig.PopulateConfigData(21, AppIMCDeviceConfig.ConvertIntToHex(ioParamVal, "X4")));
                    if (coefficientString != null)
                    {
                        imcDeviceConfig.SetConfigurationData("29", ref imcNvDataSV,
                            imcDeviceConfig.PopulateConfigData(29, coefficientString));
                    }
                    else
                    {
                        imcDeviceConfig.RemoveConfigurationDataIfExists("29", ref imcNvDataSV);
                    }
                }
            }
            #endregion

            #region Update description in HwPointConfigurationSV

            // Holds one description per channel of the device, keyed by index, with the channel in
            // each entry's pointNumber.
            TObjectModel.TObjectMgr.TSmartValue hwPointConfigSmartValue = imcConfigDeviceSV.GetSmartValue("ioDesc");

            //Create and populate a smartvalue of type description
            TObjectModel.TObjectMgr.TSmartValue hwDescSmartValue = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:imcIoDescription_v1");
            // A fresh description replaces any stored one. Fields not set here keep whatever
            // CreateSmartValue put in them, so earlier stored values do not carry over.
            hwDescSmartValue.ConstituantSmartValues["pointNumber"].SetValue(pointNumber);
            hwDescSmartValue.ConstituantSmartValues["serviceToolType"].SetValue((int)ConnectedSensorType);
            hwDescSmartValue.ConstituantSmartValues["ioType"].SetValue(ioTypeStr);
            hwDescSmartValue.ConstituantSmartValues["logicalID"].SetValue(imcInputOutputLogicalId);
            // A fixed value, independent of the communication-loss values written to nvData above.
            hwDescSmartValue.ConstituantSmartValues["commLossTime"].SetValue(21000);
            hwDescSmartValue.ConstituantSmartValues["dimensionality"].SetValue(Dimensionality);
            // Pressure is recorded as the secondary dimension only while secondary control is on;
            // otherwise none is recorded.
            if (m_secondaryControl)
            {
                hwDescSmartValue.ConstituantSmartValues["secondaryDimension"].SetValue((int)OPSupport.Dimensionality.pressure);
            }
            else
            {
                hwDescSmartValue.ConstituantSmartValues["secondaryDimension"].SetValue((int)OPSupport.Dimensionality.none);
            }

            // linear points
            if (LinearPoints != null)
            {
                // Sensor types with fixed conversion constants, discrete inputs, and points with
                // no sensor type have their linear points marked READONLY instead of written, so
                // edited values are not stored for them.
                if ((ConnectedSensorType == TIMCInputType.SchaevitzHSCA) ||
                    (ConnectedSensorType == TIMCInputType.ValcomVPT1001) ||
                    (ConnectedSensorType == TIMCInputType.SchaevitzHSCR) ||
                    (ConnectedSensorType == TIMCInputType.ValcomVPT3001) ||
                    (ConnectedSensorType == TIMCInputType.SchaevitzLVDT) ||
                    (ConnectedSensorType == TIMCInputType.SchaevitzLVIT) ||
                    (ConnectedSensorType == TIMCInputType.SchaevitzHATS) ||
                    (ConnectedSensorType == TIMCInputType.SchaevitzL2K) ||
                    (ConnectedSensorType == TIMCInputType.Discrete) ||
                    ((int)ConnectedSensorType == 255) ||
                    (ConnectedSensorType == TIMCInputType.None))
                {
                    TObjectModel.TObjectMgr.TSmartValue linearPts = hwDescSmartValue.ConstituantSmartValues["linearPts"];
                    if (linearPts != null)
                    {
                        linearPts.ConstituantSmartValues["x1"].State =
                            TObjectModel.TObjectMgr.TSmartValue.TPropertyStatus.READONLY;
                        linearPts.ConstituantSmartValues["x2"].State =
                            TObjectModel.TObjectMgr.TSmartValue.TPropertyStatus.READONLY;
                        linearPts.ConstituantSmartValues["y1"].State =
                            TObjectModel.TObjectMgr.TSmartValue.TPropertyStatus.READONLY;
                        linearPts.ConstituantSmartValues["y2"].State =
                            TObjectModel.TObjectMgr.TSmartValue.TPropertyStatus.READONLY;
                    }
                }
                else
                {
                    // Range and thermistor sensors copy the edited linear points into the new
                    // description.
                    m_linearPoints.SetHwConfigDataToSmartValue(hwDescSmartValue.ConstituantSmartValues["linearPts"]);
                }
                //Secondary control
                if (hwDescSmartValue.Contains("secondaryCtrl"))
                {
                    hwDescSmartValue.ConstituantSmartValues["secondaryCtrl"].SetValue(SecondaryControl);
                }
                // When secondary control is on, its points are copied only if the description type
                // has a secondaryPts key.
                if (SecondaryControl)
                {
                    if (hwDescSmartValue.Contains("secondaryPts"))
                    {
                        m_secLinearPoints.SetHwConfigDataToSmartValue(hwDescSmartValue.ConstituantSmartValues["secondaryPts"]);
                    }
                }
                else
                {
                    // When secondary control is off, secondary x1 to y2 are marked READONLY. The
                    // constructor reads x1's state back to decide whether SecondaryControl is on.
                    if (hwDescSmartValue.Contains("secondaryPts"))
                    {
                        TObjectModel.TObjectMgr.TSmartValue smartValue = hwDescSmartValue.ConstituantSmartValues["secondaryPts"];
                        if (smartValue != null)
                        {
                            smartValue.ConstituantSmartValues["x1"].State =
                                TObjectModel.TObjectMgr.TSmartValue.TPropertyStatus.READONLY;
                            smartValue.ConstituantSmartValues["x2"].State =
                                TObjectModel.TObjectMgr.TSmartValue.TPropertyStatus.READONLY;
                            smartValue.ConstituantSmartValues["y1"].State =
                                TObjectModel.TObjectMgr.TSmartValue.TPropertyStatus.READONLY;
                            smartValue.ConstituantSmartValues["y2"].State =
                                TObjectModel.TObjectMgr.TSmartValue.TPropertyStatus.READONLY;
                        }
                    }
                }
            }
            string key = null;
            // Looks for the stored entry with the same pointNumber; the first match is replaced in
            // place. Otherwise the description is added at an index chosen by GetAvailableIndex,
            // so a channel does not gain a second entry.
            foreach (string item in hwPointConfigSmartValue.ConstituantSmartValues.Keys)
            {
                TObjectModel.TObjectMgr.TSmartValue ioDescSmartValue = hwPointConfigSmartValue.ConstituantSmartValues[item];
                if ((int)ioDescSmartValue.ConstituantSmartValues["pointNumber"].GetValue() == pointNumber)
                {
                    key = item;
                    break;
                }
            }
            if (key == null)
            {
                hwPointConfigSmartValue.AddSmartValue(AppIMCDeviceConfig.GetAvailableIndex(ref hwPointConfigSmartValue), hwDescSmartValue);
            }
            else
            {
                hwPointConfigSmartValue.SetSmartValue(key, hwDescSmartValue);
            }
            
            #endregion
        }
    }
}
