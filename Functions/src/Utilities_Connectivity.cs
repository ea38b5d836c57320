/*
 * Reports whether a network connection is available, returning false if the check itself throws.
 */
using System;
using System.Net.NetworkInformation;

namespace Functions
{
    public static class Utilities_Connectivity
    {
        /// <summary>
        /// GetIsNetworkAvailable only checks for an interface marked up, not whether any host can
        /// be reached.
        /// </summary>
        public static bool DetermineIfNetworkIsAvailable()
        {
            Boolean networkIsAvailable = false;

            try
            {
                networkIsAvailable = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return networkIsAvailable;
        }
    }
}
