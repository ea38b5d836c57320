using Functions.Utilities;
using Microsoft.Win32;
using System;

namespace Melremex.TTU.Validator
{
    /// <summary>
    /// This is a TTU Validator Class
    /// </summary>
    public static class TTUValidator
    {
        #region Fields
        /// <summary>
        /// TGP Registry Path
        /// </summary>
        private const string TRACER_TU = @"SOFTWARE\Melremex\Tracer TU";

        /// <summary>
        /// TGP Flag
        /// </summary>
        private const string TGP_FLAG = "PGT GALF";

        /// <summary>
        /// Session Logging Key 
        /// </summary>
        private const string SL_DEV_FLAG = "SL DEV FLAG";
        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Validates the TGP Registry flag
        /// </summary>
        /// <returns>True if TGP Registry flag is Valid; False otherwise.</returns>
        public static bool IsValidMelremexProgrammer()
        {
            // Starts false, so a missing key, a missing flag or any error all yield false.
            bool isValid = false;
            RegistryKey registryKey = null;

            try
            {
                // Check for the TTU Application Registry key
                registryKey = Utilities_Registry.GetSubKey(Registry.CurrentUser, TRACER_TU);
                // The handle opened here is closed in the finally block on every path.
                if (registryKey != null)
                {
                    // TTU Application Registry Key exists so check for TGP flag
                    var versionObject = Utilities_Registry.GetKeyValue(registryKey, TGP_FLAG);

                    // if null it means the TGP flag doesn't exist; so create the TGP flag
                    if (versionObject == null)
                    {
                        // A new flag is written as "9", which never equals "5". The call keeps
                        // returning false until the value is changed outside this code.
                        CreateTGPFlag();
                    }
                    else
                    {
                        // Flag exists so validate the TGP Registry Flag; the value is stored as a string
                        isValid = (((string)versionObject).Equals("5")) && Utilities_ValidateDomain.Validate();
                    }
                }
                else
                {
                    // TTU Application Registry key doesn't exist so create the TGP flag
                    CreateTGPFlag();
                }
            }
            catch (Exception ex)
            {
                // A stored value that is not a string makes the cast throw. It is logged here and
                // the method returns false.
                string errorMessage = string.Format("Error message: {0}{1}Stack Trace: {2}", ex.Message, Environment.NewLine, ex.StackTrace);
                new Utilities_Logger().writeLog(errorMessage, LogType.ErrorLog);
            }
            finally
            {
                if (registryKey != null)
                {
                    registryKey.Close();
                }
            }

            return isValid;
        }

        /// <summary>
        /// Create the TGP flag
        /// </summary>
        private static void CreateTGPFlag()
        {
            // The TGP flag is stored as a string.
            Utilities_Registry.CreateFlag(Registry.CurrentUser, TRACER_TU, TGP_FLAG, "9", RegistryValueKind.String);
        }

        /// <summary>
        /// Check for the Session logging validation
        /// </summary>
        /// <returns>True if TTU key value for Session Logging is true; false if false</returns>
        public static bool IsValidForSessionLogging()
        {
            bool isValid = false;
            RegistryKey registryKey = null;
            try
            {
                registryKey = Utilities_Registry.GetSubKey(Registry.CurrentUser, TRACER_TU);
                
                // The key is opened again after creation so that the reads below have a handle to
                // use.
                if (registryKey == null) // If TTU Registry not found then create one with key value for Session logging set to false
                {
                    Utilities_Registry.CreateFlag(Registry.CurrentUser, TRACER_TU, SL_DEV_FLAG,false.ToString().ToLower(), RegistryValueKind.String);
                    registryKey = Utilities_Registry.GetSubKey(Registry.CurrentUser, TRACER_TU); //Get new key after creation.
                }
                
                // The flag is written through the path, not through the handle, and the read on
                // the next step goes through the handle.
                if (Utilities_Registry.GetKeyValue(registryKey,SL_DEV_FLAG) == null) // TTU Registry has been found with no key so create a key
                {
                    Utilities_Registry.CreateFlag(Registry.CurrentUser, TRACER_TU, SL_DEV_FLAG,false.ToString().ToLower(), RegistryValueKind.String);
                }

                // Both sides are lower-cased, so "True" and "TRUE" are accepted. A freshly created
                // flag holds "false" and gives false.
                isValid = ((string)(Utilities_Registry.GetKeyValue(registryKey,SL_DEV_FLAG))).ToLower() == true.ToString().ToLower() &&
                          Utilities_ValidateDomain.Validate();
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Error message: {0}{1}Stack Trace: {2}", ex.Message, Environment.NewLine, ex.StackTrace);
                new Utilities_Logger().writeLog(errorMessage, LogType.ErrorLog);
            }
            finally
            {
                if (registryKey != null)
                {
                    registryKey.Close();
                }
            }
            return isValid;
        }
        #endregion
    }
}
