/*
 * Builds a status message for one expansion module by comparing the device's discovered module
 * list with its configured list. GetStatusMessage reloads the IMC configuration from the device
 * and wraps each list entry in a TIMCDeviceStatus. It then sets Found, Duplicate and Configured
 * for the requested URI and chooses one message from those flags. The flags are reset at the start
 * of every call and keep the last call's values afterwards.
 */
using System;
using System.Collections.Generic;
using OPSupport.App;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    public class TIMCStatus : IIMCStatus
    {
        private AppIMCDeviceConfig m_appImcConfig;
        private IDevice m_device;
        public bool Configured { get; private set; }
        public bool Found { get; private set; }
        public bool Duplicate { get; private set; }

        public TIMCStatus(AppIMCDeviceConfig a_appImcConfig, IPointDevice a_device)
        {
            m_appImcConfig = a_appImcConfig;
            m_device = a_device;
            m_appImcConfig.GetIMCDevicesListFromDevice();

        }

        /// <summary>
        /// Returns an empty string when no rule matches, for example for a module that is found,
        /// configured and not duplicated. The URI must be a key of the discovered list, otherwise
        /// the dictionary lookup throws KeyNotFoundException.
        /// </summary>
        public string GetStatusMessage(string l_imcDeviceUri)
        {
            var l_errorMessage = string.Empty;
            var l_discoveredList = new Dictionary<string, TIMCDeviceStatus>();
            var l_configuredList = new Dictionary<string, TIMCDeviceStatus>();

            Found = Duplicate = Configured = false;
            // The configuration object is replaced here, so this method does not read the instance
            // passed to the constructor.
            m_appImcConfig = m_device.GetAppConfigInstance(false).IMCDeviceConfig;
            // get all the discovered IMCs
            foreach (var l_discoveredIMC in m_appImcConfig.IMCDiscoveredDeviceList.ConstituantSmartValueKeys)
            {
                var l_newStatus = new TIMCDeviceStatus(m_appImcConfig.IMCDiscoveredDeviceList.GetSmartValue(l_discoveredIMC));
                l_discoveredList.Add(l_discoveredIMC, l_newStatus);
            }

            var l_currentIMCStatus = l_discoveredList[l_imcDeviceUri];
            // A nonzero hardware number means discovery saw a module at this URI. A zero entry
            // counts as configured, and it is marked Found and Duplicate only when its status was
            // dupRotarySwitch.
            if (l_currentIMCStatus.HwNumber != 0)
            {
                Found = true;
                // Get all the configured I/M/Cs
                foreach (var l_configuredIMC in m_appImcConfig.IMCConfigDeviceList.ConstituantSmartValueKeys)
                {
                    var l_configSv = m_appImcConfig.IMCConfigDeviceList.GetSmartValue(l_configuredIMC);
                    var l_newStatus = new TIMCDeviceStatus(l_configuredIMC, l_configSv);
                    l_configuredList.Add(l_configuredIMC, l_newStatus);
                }

                // Check for duplicate rotary switch setting
                foreach (var l_disc in l_discoveredList)
                {
                    // Another discovered module with the same nonzero switch setting makes this
                    // one a duplicate, unless that other module is a hardware mismatch. Example:
                    // two modules at switch 3 set Duplicate, but two at switch 0 do not.
                    if (l_disc.Key != l_imcDeviceUri
                        && l_currentIMCStatus.RotarySwitch == l_disc.Value.RotarySwitch
                        && l_disc.Value.RotarySwitch != 0
                        && !l_disc.Value.Hybrid)
                    {
                        Duplicate = true;
                        break;
                    }
                }

                // Check for configured device provided it has passed duplicate status test
                foreach (var l_configured in l_configuredList)
                {
                    // Configured entries are matched by rotary switch only; the required hardware
                    // number is not compared.
                    if (l_configured.Value.RotarySwitch == l_currentIMCStatus.RotarySwitch)
                    {
                        Configured = true;
                        break;
                    }
                }
            }
            else
            {
                Configured = true;
                // duplicate 00
                if (l_currentIMCStatus.Duplicate)
                {
                    Found = true;
                }
                Duplicate = l_currentIMCStatus.Duplicate;
            }
            if (l_currentIMCStatus.Hybrid)
            {
                // The stored type is looked up under a URI built from the switch value, so switch
                // 5 gives /evox/imc/config/5/.
                var l_storedDeviceType =
                    l_configuredList["/evox/imc/config/" + l_currentIMCStatus.RotarySwitch + "/"].XMType.ToString();
                l_errorMessage = "The " + l_currentIMCStatus.XMType + " device found at rotary switch setting " +
                                 l_currentIMCStatus.RotarySwitch + " does not match the " + l_storedDeviceType +
                    " configured for that address. Please check the XM configuration.";
            }

            else if ((!Configured && Found && !Duplicate) || (!Configured && Found && Duplicate))
            {
                // unlicensed, 0, configured
                if (l_currentIMCStatus.RotarySwitch != 0)
                {
                    // Reached whenever the module is found but not configured, whether or not it
                    // is duplicated. A nonzero switch asks the user to add the module to the
                    // device.
                    l_errorMessage = "An XM has been found that has no corresponding configuration in the "
                                     + m_device.BacnetName + ". Please add the " + l_currentIMCStatus.XMType + " to the " +
                                     m_device.BacnetName + ".";
                }
                else if (l_currentIMCStatus.XMType != XMDeviceTypes.ECMEngMdl)
                {
                    // Switch 00 is reported as an invalid address for every module type except the
                    // ECM engine module.
                    l_errorMessage =
                        "An XM has been found with an invalid address 00. Please check rotary switch setting on all modules.";
                }
                else
                {
                    l_errorMessage = "The address of this ECM engine module has not been softset.";
                }
            }
            else if (Configured && !Found && !Duplicate)
            {
                l_errorMessage = "Discovery did not find the configured expansion modules.  Please check module power, IMC wiring and expansion module addresses.";
            }
            else if (Configured && Found && Duplicate)
            {
                // Reached for a found, configured module that shares its switch with another
                // module, or for a zero-hardware entry flagged dupRotarySwitch.
                l_errorMessage = "Found more than one XM with this rotary switch setting. Please check the rotary switch setting on all modules.";
            }

            return l_errorMessage;
        }
    }

    /// <summary>
    /// Holds one module's fields, read from either a discovered or a configured smart value. XMType
    /// casts the hardware number to XMDeviceTypes.
    /// </summary>
    public class TIMCDeviceStatus
    {
        public int HwNumber { get; private set; }
        public int RotarySwitch { get; private set; }
        public bool Duplicate { get; private set; }
        public bool Hybrid { get; private set; }

        public XMDeviceTypes XMType
        {
            get { return (XMDeviceTypes)HwNumber; }
        }

        public TIMCDeviceStatus(TSmartValue a_discoveredIMCSv)
        {
            this.HwNumber = Convert.ToInt32(a_discoveredIMCSv.ConstituantSmartValues["hwNum"].GetValue());
            this.RotarySwitch = Convert.ToInt32(a_discoveredIMCSv.ConstituantSmartValues["rotarySwitch"].GetValue());
            var status = a_discoveredIMCSv.ConstituantSmartValues["status"].GetValue().ToString();
            // The early return on dupRotarySwitch means Duplicate and Hybrid are never both true.
            // Any status other than the two tested leaves both flags false.
            if (status.Equals("dupRotarySwitch"))
            {
                this.Duplicate = true;
                return;
            }
            if (status.Equals("hwMismatch"))
            {
                Hybrid = true;
            }
        }

        public TIMCDeviceStatus(string l_configUri, TSmartValue a_configIMCSv)
        {
            HwNumber = Convert.ToInt32(a_configIMCSv.ConstituantSmartValues["reqHwNum"].GetValue());
            // The switch value is the fourth non-empty segment of the URI, so /evox/imc/config/7/
            // gives 7. Duplicate and Hybrid stay false for configured entries.
            var l_uriTokenized = l_configUri.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            RotarySwitch = Convert.ToInt32(Convert.ToInt32(l_uriTokenized[3]));
        }

    }

}
