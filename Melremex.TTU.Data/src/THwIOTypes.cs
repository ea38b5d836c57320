namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OPSupport;

    // Currently used by model clases only - not used from XRC.
    // Provides a listing of hardware types (from TObjectModel).
    // These types are AI, AO, WCI, UI, BI, UC600BO, UC600TO, PRESS, MODTRI, UC600UI, UC600UIO
    // There are four different hardwares, AI/WCI-AI, UI-UI, AO-AO, PRESS-PRESS.
    public class THwIOTypes
    {
        #region Public Properties
        public string Name
        {
            get;
            set;
        }
        public string Value    // This should be the hardware enumerator value as a string.
        {
            get;
            set;
        }
        public string AppType
        {
            get;
            set;
        }
        #endregion Public Properties

        #region Public Static Functions

        /// <summary>
        /// This method returns hardware type (AI/UI/AO/PRESS/MODTRI/UC600UI/UC600TO/UC600BO/UC600UIO) for the reference point
        /// based on a point point URI and the device parent type directly
        /// </summary>
        /// <param name="a_hwPointUri">Uri of the reference point</param>
        /// <param name="a_pointDevice">Device of the input point</param>
        /// <returns>Hardware Type as string</returns>
        public static string GetHwTerminationType(string a_hwPointUri, IPointDevice a_pointDevice)
        {
            // "NA" is the result whenever no rule matches.
            string termiantionType = "NA";
            // IMC device points get their type from the device's IMC configuration, not from the
            // URI text. The null check is on the URI only, so a_pointDevice must be non-null.
            if (!string.IsNullOrEmpty(a_hwPointUri) && a_hwPointUri.Contains("/imc/devices/"))
            {
                termiantionType = a_pointDevice.AppConfig.IMCDeviceConfig.GetIMCType(a_hwPointUri);
            }
            else
            {
                termiantionType = GetHwTerminationType(a_hwPointUri, a_pointDevice.DeviceType);
            }
            return termiantionType;
        }
        /// <summary>
        /// Universal input pins are named by device: UC400_MBTCPIP gives "UI", UC600 gives
        /// "UC600UI", and any other device leaves "NA" with no fallback to the URI-only rules. Any
        /// "/hardware/uio/" path is "UC600UIO" whatever the device.
        /// </summary>
        private static string GetHwTerminationType(string a_hwPointUri, DeviceType a_deviceType)
        {
            string termiantionType = "NA";
            if (!string.IsNullOrEmpty(a_hwPointUri) && a_hwPointUri.Contains("/hardware/ui/"))
            {

                if (a_deviceType == OPSupport.DeviceType.UC400_MBTCPIP)
                   termiantionType = "UI";
                else if (a_deviceType == DeviceType.UC600)
                   termiantionType = "UC600UI";
                
            }
            else if (!string.IsNullOrEmpty(a_hwPointUri) && a_hwPointUri.Contains("/hardware/uio/"))
                termiantionType = "UC600UIO";
            else
                termiantionType = GetHwTerminationType(a_hwPointUri);
            return termiantionType;
        }


        /// <summary>
        /// This method returns hardware type (AI/UI/AO/PRESS/MODTRI/UC600UI/UC600TO/UC600BO/UC600UIO) for the reference point
        /// based on a point point URI
        /// </summary>
        /// <param name="a_hwPointUri">Uri of the reference point</param>
        /// <returns>Hardware Type as string</returns>
        public static string GetHwTerminationType(string a_hwPointUri)
        {
            // Plain substring tests in fixed order; the first match wins, so a URI holding two of
            // these segments takes the earlier one.
            string termiantionType = "NA";

            if (!string.IsNullOrEmpty(a_hwPointUri))
            {
                if (a_hwPointUri.Contains("/hardware/ao/"))
                    termiantionType = "AO";
                else if (a_hwPointUri.Contains("/hardware/ai/"))
                    termiantionType = a_hwPointUri.Contains("mode") ? "TOV" : "AI";
                else if (a_hwPointUri.Contains("/wci/"))
                    termiantionType = "WCI";
                else if (a_hwPointUri.Contains("/hardware/ui/"))
                   termiantionType = "UI";
                else if (a_hwPointUri.Contains("/hardware/uio/"))
                    termiantionType = "UIO";
                else if (a_hwPointUri.Contains("/hardware/bi/"))
                    termiantionType = "BI";
                else if (a_hwPointUri.Contains("/hardware/bo/"))
                {
                    bool refToBoolean = false;
                    // A "/hardware/bo/" URI containing the digit 1, 2 or 3 anywhere is "BOR", else
                    // "BOT". The whole URI is scanned, so digits outside the pin number count too,
                    // and "10" matches on its "1".
                    for (int i = 1; i <= 3; i++)
                    {
                        if (a_hwPointUri.Contains(i.ToString()))
                        {
                            refToBoolean = true;
                        }
                    }

                    if (refToBoolean)
                        termiantionType = "BOR";
                    else
                        termiantionType = "BOT";
                }
                else if (a_hwPointUri.Contains("/hardware/press/"))
                    termiantionType = "PRESS";
                else if (a_hwPointUri.Contains("/hardware/modTri/"))
                    termiantionType = "MODTRI";
                else if (a_hwPointUri.Contains("/hardware/outSelect/"))
                    termiantionType = "OUTSELECT";
            }
            return termiantionType;
        }

        /// <summary>
        /// This method retrieves the hardware type (THwInputType, TPressureHwInputType etc)
        /// </summary>
        /// <param name="a_terminationType">Hardware Type of the reference point(AI,UI,PRESS,AO,MODTRI)</param>
        /// <returns>Type of the hardware</returns>
        public static Type GetHwType(string a_terminationType)
        { 
            Type hwType = null;
            if (a_terminationType == "AI") // For AI
                hwType = typeof (THwInputType);
            else if (a_terminationType == "WCI") // For WCI
               hwType = typeof(THwInputType);
            else if (a_terminationType == "AO") // For AO
               hwType = typeof(THwAnalogOutputType);
            else if (a_terminationType == "UI") // For UI 
               hwType = typeof(TUniversalHwInputType);
            else if (a_terminationType == "XM") // For MBTCPIP IMC Point
                hwType = typeof(TIMCInputType);
            else if (a_terminationType == "PRESS") // For Pressure
               hwType = typeof(TPressureHwInputType);
            else if ((a_terminationType == "UC600UI") ||
                     (a_terminationType == "UC600UIO") ||
                     (a_terminationType == "UIO") ||
                     (a_terminationType == "XM70")) // For UC600 UI
                hwType = typeof (TUC600TUniversalHwType);
            return hwType;

        }


        /// <summary>
        /// This method retrieves all the reference hardwrare options based on input 
        /// hardware type(either UI,AI,AO,PRESS,MODTRI,UC600UI)
        /// </summary>
        /// <param name="a_terminationType"> termination type for point reference (AI,UI,AO,PRESS,MODTRI,UC600UI)</param>
        /// <returns>List of all valid hardware types</returns>
        public static List<THwIOTypes> GetHwIOTypes(string a_terminationType, TPointType a_pointType) // Builds the yellow/gold and Green drop downs for hardware
        {
            Type hwType = null; 
            var hwIOTypes = new List<THwIOTypes>();

            //Used for the Reference Point Type
            if (a_terminationType == "AI" || a_terminationType == "WCI")
                hwType = typeof(THwInputType);
            else if (a_terminationType == "UI")
                hwType = typeof(TUniversalHwInputType);
            else if ((( a_terminationType == "UC600UI") ||  // Displays AV and MSV for UC600 input pins
                (a_terminationType == "UC600UIO") ||
                (a_terminationType == "XM70")) &&
                (a_pointType != TPointType.Analog_Output && a_pointType != TPointType.MultiState_Output))
                hwType = typeof(TUC600TUniversalHwType);
            else if ((a_terminationType == "AO") ||
                     ((a_pointType == TPointType.Analog_Output || a_pointType == TPointType.MultiState_Output) &&
                      ((a_terminationType == "XM70") || (a_terminationType == "XM") || (a_terminationType == "UC600UIO"))))
               hwType = typeof(THwAnalogOutputType);
            else if (a_terminationType == "XM" || a_terminationType =="ECMVar")
                hwType = typeof(TIMCInputType);
            else if (a_terminationType == "PRESS")
               hwType = typeof(TPressureHwInputType);

             // Pressure lists get no "None" (255) entry, nor does ECMVar for analog output. Every
             // other list starts with it.
             if (a_terminationType != "PRESS")
            {
                 if (!(a_terminationType == "ECMVar" && a_pointType == TPointType.Analog_Output))
                     hwIOTypes.Add(new THwIOTypes { AppType = "NA", Name = "None", Value = "255" });
            }

             // ECMVar analog inputs only offer "None".
             if (a_terminationType == "ECMVar" && a_pointType == TPointType.Analog_Input)
                 return hwIOTypes;

            // Only analog input, analog output and multistate output point types add enum members;
            // others get at most the "None" entry.
            if (hwType != null)
            {
                foreach (Enum hardwareType in Enum.GetValues(hwType).Cast<Enum>().Distinct())
                {
                    THwIOTypes list = new THwIOTypes();
                    list.AppType = a_terminationType;
                    list.Name = TPointUtilities.GetResourceString(TEnumDescription.GetDescription(hardwareType));

                    // Enum members are filtered by their integer value, so the checks below depend
                    // on the numbering of each enum.
                    int value = (int)Convert.ChangeType(hardwareType, typeof(int));
                    if (a_pointType == TPointType.Analog_Input)
                    {
                        if ((a_terminationType == "AO") && (value == 4)) continue;
                        // This check already drops 0 and 255, so the switch below never matches.
                        if ((value == 0) || (value == 255)) continue;
                        if ((a_terminationType == "UI") && (value == 6)) continue; // Filters out AV
                        if ((a_terminationType == "UC600UI") || 
                            (a_terminationType == "UC600UIO") ||
                            (a_terminationType == "XM70"))  // Filters out BV and MSV for UC600 input pins
                        {
                            switch (value)
                            {
                                case 6:
                                case 32:
                                    continue;
                            }
                            // With 6 and 32 above, values 6, 32, 33 and 34 are all left out for
                            // UC600 and XM70 input pins.
                            if ( value == 33 || value == 34) continue;

                        }
                        switch (value) // Filters out two different types of analog input Not Valid (0) and Not Used (255)
                        {
                            case 0:
                            case 255:
                                continue;
                        }

                        list.Value = value.ToString();
                        hwIOTypes.Add(list);

                    }
                    else if (a_pointType == TPointType.Analog_Output || a_pointType == TPointType.MultiState_Output)
                    {
                        // Handles only showing output pin compatible hardware types in reference menus
                        if ( (a_terminationType == "ECMVar") && (value != 4)) continue;
                        if ( (a_terminationType == "XM") && (value == 4)) continue;

                        // Filters out two different types of analog output Not Valid (0) and Not Used (255)
                        if ((value == 0) || (value == 255)) continue;

                        // Filters out 0-20 for BACnet XM AV7 references only,
                        //  UC600 and UIO have this mapping for the AV7 tree, so it is filtered out specifically in the add/edit model. 
                        if ((a_terminationType == "XM") && (value == 3)) continue;

                        // AO, UIO, XM70 do not support mapping to Multistates
                        // Multi-States wiring only allows reference to hardware Not Used vs. using a common App method.
                        if (((a_terminationType == "AO") || (a_terminationType == "UC600UIO") || (a_terminationType == "XM70")) && 
                            (value == 4)) continue;
                        // For multistate outputs these terminations also drop value 3, on top of
                        // the 4 dropped above.
                        if (((a_terminationType == "AO") || (a_terminationType == "UC600UIO") || (a_terminationType == "XM70")) && 
                            (value == 3) && (a_pointType == TPointType.MultiState_Output)) continue;

                        list.Value = value.ToString();
                        hwIOTypes.Add(list);
                    }
                }
            }

            return hwIOTypes;
        }

        /// <summary>
        /// Lists all UC600 hardware types. Used for UC600 Reference IO listing.
        /// </summary>
        /// <returns>List of all valid hardware types</returns>
        public static List<THwIOTypes> GetAllUC600HwIOTypes()
        {
            var hwIOTypes = new List<THwIOTypes>();
            hwIOTypes.Add(new THwIOTypes { AppType = "NA", Name = "None", Value = "255" });

            // Unlike GetHwIOTypes, this lists every UC600 value once except 0 and 255, with no
            // point-type filter, and AppType is left null on each entry.
            foreach (Enum hardwareType in Enum.GetValues(typeof(TUC600TUniversalHwType)).Cast<Enum>().Distinct())
            {
                THwIOTypes list = new THwIOTypes();
                list.Name = TPointUtilities.GetResourceString(TEnumDescription.GetDescription(hardwareType));
                int value = (int)Convert.ChangeType(hardwareType, typeof(int));

                switch (value) // Filters out two different types of analog input Not Valid (0) and Not Used (255)
                {
                    case 0:
                    case 255:
                        break;
                    default:
                        list.Value = value.ToString();
                        hwIOTypes.Add(list);
                        break;
                }
            }
            return hwIOTypes;
        }

        /// <summary>
        /// a_pointType is a raw int; 2 is treated as analog output, which only changes the labels
        /// of values 4 and 5 to their output resource strings.
        /// </summary>
        public static List<THwIOTypes> GetIMCHwIOTypes(int a_pointType)
        {
            var hwIOTypes = new List<THwIOTypes>();
            hwIOTypes.Add(new THwIOTypes { AppType = "NA", Name = "None", Value = "255" });

            foreach (Enum hardwareType in Enum.GetValues(typeof(TIMCInputType)).Cast<Enum>().Distinct())
            {
                THwIOTypes list = new THwIOTypes();
                list.Name = TPointUtilities.GetResourceString(TEnumDescription.GetDescription(hardwareType));
                
                int value = (int)Convert.ChangeType(hardwareType, typeof(int));

                switch (value)
                {
                    case 0:
                    case 255:
                        break;
                    default:
                        if (a_pointType == 2) // Analog output
                        {
                            if (value == 4) // Voltage
                            {
                                list.Name = TPointUtilities.GetResourceString("Enum_HWType_Voltage_Output");
                            }
                            else if (value == 5) // Current
                            {
                                list.Name = TPointUtilities.GetResourceString("Enum_HWType_Current_Output");
                            }
                        }
                        list.Value = value.ToString();
                        hwIOTypes.Add(list);
                        break;
                }
            }
            return hwIOTypes;
        }

        /// <summary>
        /// Throws on a null URI. IMC is checked last, so a URI with a hardware segment is never
        /// IMC.
        /// </summary>
        public static THwPointTypes GetHwPointType(string a_refUri)
        {
            THwPointTypes type = THwPointTypes.UnKnown;
            if (a_refUri.Contains("/hardware/ai/"))
                type = THwPointTypes.AnalogInput;
            else if (a_refUri.Contains("/hardware/ao/"))
                type = THwPointTypes.AnalogOutput;
            else if (a_refUri.Contains("/hardware/bi/"))
                type = THwPointTypes.BinaryInput;
            else if (a_refUri.Contains("/hardware/bo/"))
                type = THwPointTypes.BinaryOutput;
            else if (a_refUri.Contains("/hardware/ui/"))
                type = THwPointTypes.UniversalInput;
            else if (a_refUri.Contains("/hardware/uio/"))
                type = THwPointTypes.UniversalInputOutput;
            else if (a_refUri.Contains("/hardware/press/"))
                type = THwPointTypes.PressureInput;
            else if (a_refUri.Contains("/hardware/modTri/"))
                type = THwPointTypes.ModTriac;
            else if (a_refUri.Contains("/imc/devices/"))
                type = THwPointTypes.IMC;
            return type;
        }
        #endregion Public Static Functions
    }
}
