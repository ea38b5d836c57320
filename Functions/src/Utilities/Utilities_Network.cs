/*
 * Normalizes MAC address strings and checks whether one belongs to this machine's Ethernet
 * adapters. GetFormattedMACAddressWithoutHiphen keeps only hex digits, uppercased, and
 * GetFomatedMACAddress regroups them into hyphen-separated pairs. isValidMACAddress accepts the
 * result only at 17 characters. isAdapterMacAddressInPcNetworkAdapters passes its input through
 * these steps and compares it with the separator-free uppercase strings from GetMyPCMACAddress.
 * Null or empty input, or input with no hex digits, makes these helpers throw
 * ArgumentNullException rather than return false.
 */
using System;
using Functions.Utilities;
using System.Net.NetworkInformation;
using System.Collections.Generic;

namespace Functions.Utilities
{
    using System.Linq;

    /// <summary>
    /// Utility class for Network connections.
    /// </summary>
    public static class Utilities_Network
    {
        /// <summary>
        /// Check whether Mac address is in PCs network adapter list
        /// </summary>
        /// <param name="host"></param>
        public static bool isAdapterMacAddressInPcNetworkAdapters(string host)
        {
            bool reg = false;
            // Normalizing first turns both "00:1a:2b:3c:4d:5e" and "00-1A-2B-3C-4D-5E" into
            // "001A2B3C4D5E", the same form GetMyPCMACAddress builds.
            host = GetFormattedMACAddressWithoutHiphen(host);
            if (!isValidMACAddress(host))
                return false;
            List<string> adapterPhysicalAddress = GetMyPCMACAddress();
            foreach (string macAddress in adapterPhysicalAddress)
            {
                // Case-sensitive ordinal match; both sides are uppercase, so the input's case does
                // not matter.
                if (macAddress.Equals(host))
                {
                    reg = true;
                    break;
                }
            }
            return reg;
        }

        /// <summary>
        /// This function will return formated MAC address
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns></returns>
        public static string GetFomatedMACAddress(string macAddress)
        {
            if (string.IsNullOrEmpty(macAddress))
                throw new ArgumentNullException("macAddress");
            string strMacAddress = "";
            string unFormatedAddress = Utilities_Network.GetFormattedMACAddressWithoutHiphen(macAddress);
            int i = 0;
            // Walks the string two characters at a time, adding a hyphen only between groups:
            // "001A2B3C4D5E" becomes "00-1A-2B-3C-4D-5E", and an odd count such as "ABC" gives
            // "AB-C".
            while (i < unFormatedAddress.Length)
            {
                strMacAddress += unFormatedAddress.Substring(i, Math.Min(2, unFormatedAddress.Length - i));
                i += 2;
                if (i < unFormatedAddress.Length)
                    strMacAddress += ("-");
            }
            return strMacAddress;
        }
        /// <summary>
        /// gets the mac address without hyphen
        /// </summary>
        /// <param name="macAddress">the mac address value</param>
        /// <returns>String: mac address without hyphen</returns>
        public static string GetFormattedMACAddressWithoutHiphen(string macAddress)
        {
            if (string.IsNullOrEmpty(macAddress))
                throw new ArgumentNullException("macAddress");
            // Uppercasing lets the switch list only A to F.
            macAddress = macAddress.ToUpper();
            string strMacAddress = "";
            for (int i = 0; i < macAddress.Length; i++)
            {
                switch (macAddress[i])
                {
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':
                        strMacAddress += macAddress[i].ToString();
                        break;
                    default:
                        // Digits are kept, while separators, spaces and letters past F are
                        // dropped, so "0G:1H" becomes "01".
                        if (char.IsDigit(macAddress[i]))
                            strMacAddress += macAddress[i].ToString();
                        break;
                }
            }
            return strMacAddress;
        }
        /// <summary>
        /// checks whether mac address is valid
        /// </summary>
        /// <param name="macAddress">the mac address</param>
        /// <returns>boolean: validity of mac address</returns>
        public static Boolean isValidMACAddress(string macAddress)
        {
            string strformatedMacAddress = Utilities_Network.GetFomatedMACAddress(macAddress);
            // 17 is 12 hex digits plus 5 hyphens, so only exactly six bytes pass: 11 digits give
            // 16 characters and 13 give 19.
            return strformatedMacAddress.Length == 17 ? true : false;
        }

        /// <summary>
        /// Function to get this pc network interface mac address list
        /// </summary>
        /// <returns></returns>
        public static List<string> GetMyPCMACAddress()
        {
            List<string> macAddressArryList = new List<string>();
            NetworkInterface[] nic = NetworkInterface.GetAllNetworkInterfaces();
            if (nic == null || nic.Length < 1)
            {
                //Adapter Not Found.
            }
            else
            {
                foreach (NetworkInterface adapter in nic)
                {
                    PhysicalAddress phAddress = adapter.GetPhysicalAddress();
                    byte[] address = phAddress.GetAddressBytes();
                    // Only Ethernet-type interfaces are listed; wireless, loopback and other types
                    // are skipped.
                    if (adapter.NetworkInterfaceType.Equals(System.Net.NetworkInformation.NetworkInterfaceType.Ethernet))
                    {
                        string strMacAddress = "";

                        for (int i = 0; i < address.Length; i++)
                            strMacAddress += address[i].ToString("X2");
                        macAddressArryList.Add(strMacAddress);

                    }
                }
            }
            return macAddressArryList;
        }

    }
}
