/*
 * Holds the description of one selected building or device and classifies chiller devices from it.
 * The part-number checks are pure string matches on buildPartNumber. isGearDriveChiller and
 * getNumODPINsSupported also query the controller at objectAddress, so they need a reachable
 * address and do network reads on each call. The copy constructor lets one instance be duplicated
 * field by field.
 */
using System;
using OPSupport;

namespace PluginInterface
{
    /// <summary>
    /// Provide the basic device information to telll the plugin is it a Building or a Device
    /// 
    /// </summary>
    public class DeviceObjectInfo
    {
        #region Public 

        public ObjectType objectType;
        public UnitControllerType unitControllerType;
        public UnitControllerVariantType unitControllerVariantType;
        public string buildPartNumber;
        public string objectName;
        public string objectAddress;
        public bool is_session_logging_on;
        public bool logging_Notification_Done;
        public bool is_active_alarms_present;
        public object MiscData;
        public bool hasChanges;

        #endregion

        /// <summary>
        /// Starts true and is changed only through DeviceConfigured.
        /// </summary>
        private bool m_deviceConfigured = true;

        /// <summary>
        /// Copies every public field, but not m_deviceConfigured, so a copy always starts with
        /// DeviceConfigured true. MiscData is an object field, so both instances share the same
        /// referenced object.
        /// </summary>
        public DeviceObjectInfo(DeviceObjectInfo rhs)
        {
            this.objectType = rhs.objectType;
            this.unitControllerType = rhs.unitControllerType;
            this.unitControllerVariantType = rhs.unitControllerVariantType;
            this.buildPartNumber = rhs.buildPartNumber;
            this.objectName = rhs.objectName;
            this.objectAddress = rhs.objectAddress;
            this.is_session_logging_on = rhs.is_session_logging_on;
            this.logging_Notification_Done = rhs.logging_Notification_Done;
            this.is_active_alarms_present = rhs.is_active_alarms_present;
            this.MiscData = rhs.MiscData;
            this.hasChanges = rhs.hasChanges;

        }

        /// <summary>
        /// objectType and unitControllerType keep their zero defaults, Undefined and Undefned. The
        /// variant is set to Unknown explicitly because its zero value would be UC800.
        /// </summary>
        public DeviceObjectInfo()
        {
            this.unitControllerVariantType = UnitControllerVariantType.Unknown;
        }


        /// <summary>
        /// A null buildPartNumber gives false. Matching is exact and case-sensitive, with no
        /// trimming.
        /// </summary>
        public bool isSimplexChiller()
        {
            bool isSimplex = false;
            if (buildPartNumber != null)
            {
                if (buildPartNumber.Equals("6200-0456") || buildPartNumber.Equals("6200-0528") || buildPartNumber.Equals("6200-0563"))
                {
                    isSimplex = true;
                }

                
            }

            
            return isSimplex;
        }

        public bool isGearDriveChiller()
        {
            bool isGearDriveChiller = false;

            // Only simplex part numbers trigger the controller read. Every other part number
            // returns false without any network access.
            if (isSimplexChiller())
            {

                string chillerUnitType;

                OPSupport.App.AppObjectRead appRead = new OPSupport.App.AppObjectRead();
                appRead.ServerAddress = objectAddress;

                appRead.AddObject("/evox/var/Pltm1UntType/");

                TOPBase.TStatus status;

                // A status other than TSTAT_OK, or an error on the single requested item, leaves
                // the result false.
                status = appRead.Read(null, null);
                if (status == TOPBase.TStatus.TSTAT_OK)
                {
                    if (!appRead.HasError("/evox/var/Pltm1UntType/"))
                    {
                        TObjectModel.TObjectMgr.TSmartValue valueSmartN = appRead.GetObjectSmartValue("/evox/var/Pltm1UntType/");
                        chillerUnitType = valueSmartN.InstanceMetadata.Display;

                        // The check is on the display text of the unit-type value. For example, a
                        // display beginning with "CVG" yields true, and any other prefix yields
                        // false.
                        if (chillerUnitType.StartsWith("CVG"))
                        {
                            isGearDriveChiller = true;
                        }

                    }
                }
            }

            return isGearDriveChiller;
        }

        public bool isCVRChiller()
        {

            bool isCVRChiller = false;
            if (buildPartNumber != null)
            {
                if (buildPartNumber.Equals("6200-0495"))
                {
                    isCVRChiller = true;
                }


            }


            return isCVRChiller;
        }

        public bool isDuplexChiller()
        {
            bool isDuplex = false;
            if (buildPartNumber != null)
            {
                if (buildPartNumber.Equals("6200-0481") == true)
                {
                    isDuplex = true;

                }
            }
            return isDuplex;
        }

        public bool DeviceConfigured
        {
            get { return m_deviceConfigured; }
            set { m_deviceConfigured = value; }
        }

        /// <summary>
        /// Gives 0 for UC400. For other variants, including Unknown from the default constructor,
        /// duplex or CVR part numbers give 2. Simplex part numbers depend on the controller's
        /// firmware version. Any other part number gives 0.
        /// </summary>
        public int getNumODPINsSupported()
        {
            int numODPINsSupported = 0;

            if (unitControllerVariantType != UnitControllerVariantType.UC400)
            {
                if (isDuplexChiller() == true || isCVRChiller() == true)
                {
                    numODPINsSupported = 2;
                }
                else if (isSimplexChiller() == true)
                {
                    TObjectModel.TObjectMgr.TSmartValue valueSmart;

                    TOPBase.TEvoxURI evoxURIFodevice =
                        new TOPBase.TEvoxURI(string.Format("http://{0}",
                                             objectAddress));
                    valueSmart = OPSupport.TConnectionManager.UniqueInstance.ReadSmartValueFromController("obix:About", evoxURIFodevice, "/evox/about/");

                    // The invariant culture makes a version string like "1.2" parse with a dot as
                    // the separator whatever the machine's locale.
                    double version = Convert.ToDouble(valueSmart.GetSmartValue("buildInformation").GetSmartValue("version").GetValue(), System.Globalization.CultureInfo.InvariantCulture);

                    // The comparison is numeric, so "1.2" parses to 1.2, which is above 1.11 and
                    // yields 2, while "1.11" yields 1.
                    if (version <= 1.11)
                    {
                        numODPINsSupported = 1;
                    }
                    else
                    {
                        numODPINsSupported = 2;
                    }
                }
            }

            return numODPINsSupported;
        }

    }

    public enum ObjectType
    {
        Undefined,
        Bulding,
        Device
    }

    public enum UnitControllerType
    {
        Undefned,
        Chiller,
        VAV,
        AHU,
        RTU,
        GenericProgrammable
    }

    public enum UnitControllerVariantType
    {
        UC800,
        UC400,
        UC600,
        SC,
        Unknown
    }
}
