using System;
using Functions.Utilities;
using Microsoft.Win32;

namespace Melremex.TTU.Validator
{
    /// <summary>
    /// Sets the TGP2ditor flags.
    /// </summary>
    public static class TGP2Editor
    {
        /// <summary>
        /// TGP2Editor Registry name
        /// </summary>
        private const string TGP2EDITOR = @"SOFTWARE\Melremex\TGP2Editor";

        /// <summary>
        /// GenerateByteCodeFile Flag
        /// </summary>
        private const string GENERATE_BYTE_CODE_FILE_FLAG = "GenerateByteCodeFile";

        /// <summary>
        /// GenerateCodeFile Flag
        /// </summary>
        private const string GENERATE_CODE_FILE_FLAG = "GenerateCodeFile";

        /// <summary>
        /// Check for TGP2Editor Registry flags
        /// </summary>
        public static void CheckFlags()
        {
            // Any exception is logged and swallowed, so callers get no signal and the flags may be
            // left partly written.
            try
            {
                // check for the TGP2Editor subkey
                RegistryKey tgp2EditorKey = Utilities_Registry.GetSubKey(Registry.CurrentUser, TGP2EDITOR);

                // if null it means subkey doesn't exist so create a new one
                if (tgp2EditorKey == null)
                {
                    // The handle from CreateSubKey is closed at once because the flag helpers open
                    // the path again themselves.
                    Registry.CurrentUser.CreateSubKey(TGP2EDITOR).Close();
                    // On a new key, GenerateByteCodeFile starts as the upper-cased domain check
                    // result, "TRUE" or "FALSE".
                    CreateGenerateByteCodeFileFlag(); // create the GenerateByteCodeFile flag
                    CreateGenerateCodeFileFlag(); // create the GenerateCodeFile flag
                }
                else // subkey exists so check if flags exists too
                {
                    // The value is compared upper-cased against "TRUE". Only a TRUE value is
                    // changed, and only when the domain check fails. A FALSE value is never raised
                    // to TRUE here.
                    object flag = Utilities_Registry.GetKeyValue(tgp2EditorKey, GENERATE_BYTE_CODE_FILE_FLAG);
                    if (flag == null)
                    {
                        CreateGenerateByteCodeFileFlag(); // create the GenerateByteCodeFile flag
                    }
                    else if (Utilities_ValidateDomain.Validate() == false && flag.ToString().ToUpper().Equals(bool.TrueString.ToUpper()))
                    {
                        // If the domain is not valid, then set GenerateByteCodeFile Flag to false
                        Utilities_Registry.UpdateKeyValue(Registry.CurrentUser, TGP2EDITOR, GENERATE_BYTE_CODE_FILE_FLAG, bool.FalseString.ToUpper(), RegistryValueKind.String);
                    }

                    // GenerateCodeFile is rewritten to "FALSE" whenever it holds anything else,
                    // whatever the domain result.
                    object flag1 = Utilities_Registry.GetKeyValue(tgp2EditorKey, GENERATE_CODE_FILE_FLAG);
                    if (flag1 == null)
                    {
                        CreateGenerateCodeFileFlag(); // create the GenerateCodeFile flag
                    }
                    else if (!flag1.ToString().ToUpper().Equals(bool.FalseString.ToUpper()))
                    {
                        Utilities_Registry.UpdateKeyValue(Registry.CurrentUser, TGP2EDITOR, GENERATE_CODE_FILE_FLAG, bool.FalseString.ToUpper(), RegistryValueKind.String);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Error Message : {0}{1}Stack Trace:{2}", ex.Message, Environment.NewLine, ex.StackTrace);
                Utilities_Logger logger = new Utilities_Logger();
                logger.writeLog(errorMessage, LogType.ErrorLog);
            }
        }

        /// <summary>
        /// Create the GenerateByteCodeFile Flag in the registry
        /// </summary>
        private static void CreateGenerateByteCodeFileFlag()
        {
            Utilities_Registry.CreateFlag(Registry.CurrentUser, TGP2EDITOR, GENERATE_BYTE_CODE_FILE_FLAG, Utilities_ValidateDomain.Validate().ToString().ToUpper(), RegistryValueKind.String);
        }

        /// <summary>
        /// Create the GenerateCodeFile Flag in the registry
        /// </summary>
        private static void CreateGenerateCodeFileFlag()
        {
            // Stored as upper-case "FALSE", the same form the checks in CheckFlags compare
            // against.
            Utilities_Registry.CreateFlag(Registry.CurrentUser, TGP2EDITOR, GENERATE_CODE_FILE_FLAG, bool.FalseString.ToUpper(), RegistryValueKind.String);
        }
    }
}
