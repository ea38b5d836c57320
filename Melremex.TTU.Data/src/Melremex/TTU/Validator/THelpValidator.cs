using System;
using System.IO;
using Functions.Utilities;

namespace Melremex.TTU.Validator
{
    /// <summary>
    /// This class is responsible for Help files Validation
    /// </summary>
    public static class THelpValidator
    {
        /// <summary>
        /// Validate the .chm Help files
        /// </summary>
        /// <param name="a_ApplicationLicenseType">License</param>
        /// <param name="a_LicenseExpiryDate">Date that the License will exipire</param>
        /// <returns>True if License is valid; false otherwise</returns>
        public static bool ValidateInitialHelpFiles(LicenseType a_ApplicationLicenseType, DateTime a_LicenseExpiryDate)
        {
            // Returns false only when an exception escapes CopyLicenseFile. A missing resource
            // file is skipped inside DecryptHelp and still counts as success.
            bool isCopySuccessfull = true;
            try
            {
                // A valid domain overrides the licence passed in, so the advanced help is unpacked
                // whatever licence type the caller gives.
                if (Utilities_ValidateDomain.Validate()) // Validate the domain
                {
                    CopyLicenseFile(LicenseType.Advanced); // If valid domain then copy advanced help files
                }
                else
                {
                    CopyLicenseFile(a_ApplicationLicenseType);
                }
            }
            catch (Exception)
            {
                isCopySuccessfull = false;
            }

            return isCopySuccessfull;
        }

        /// <summary>
        /// Copy the License file
        /// </summary>
        /// <param name="a_LicenseType">License to copy</param>
        private static void CopyLicenseFile(LicenseType a_LicenseType)
        {
            // An AWB licence gets its own help file with no suffix, plus the basic variant of the
            // connect help.
            if (a_LicenseType == LicenseType.AWB)
            {
                DecryptHelp("awb-help", string.Empty);
                DecryptHelp("TU_connect", "_basic");
            }
            else
            {
                // Every licence other than AWB and Advanced gets the basic variants.
                var isAdvanced = a_LicenseType.Equals(LicenseType.Advanced);

                DecryptHelp("ttu-hlp01a-en", (isAdvanced ? string.Empty : "_basic"));
                DecryptHelp("ttu-help-controls", (isAdvanced ? string.Empty : "_basic"));
                DecryptHelp("TU_connect", (isAdvanced ? string.Empty : "_basic"));

                // The TGP2 editor help goes to its own folder rather than the default
                // documentation help folder. The suffix here is spelled "_Basic", unlike the
                // others.
                DecryptHelp("tgp2-hlp01a-en", (isAdvanced ? string.Empty : "_Basic"), @"Tracer TU\TGP2 Editor\LanguageResources");
            }
        }

        /// <summary>
        /// Decrypt the Help file
        /// </summary>
        /// <param name="a_baseName">File name</param>
        /// <param name="a_basicSuffix">Suffix</param>
        private static void DecryptHelp(string a_baseName, string a_basicSuffix)
        {
            DecryptHelp(a_baseName, a_basicSuffix, @"Tracer TU\Documentation\Help");
        }

        /// <summary>
        /// Decrypt the Help file
        /// </summary>
        /// <param name="a_baseName">File name</param>
        /// <param name="a_basicSuffix">Suffix</param>
        /// <param name="helpSubpath">the subpath within "My Documents" to get the help files</param>
        private static void DecryptHelp(string a_baseName, string a_basicSuffix, string helpSubpath)
        {
            // For example, base "TU_connect" with suffix "_basic" reads "<startup>\I18N
            // Resources\TU_connect_basic.resources". The output is "TU_connect.chm" without the
            // suffix, so the basic and advanced variants write to the same target.
            string sourceFile = string.Format(@"{0}\I18N Resources\{1}{2}.resources",
                                               Utilities_Directory.StartupDirectory,
                                               a_baseName,
                                               a_basicSuffix);
            // A missing resource is skipped without error or log.
            if (File.Exists(sourceFile))
            {
                try
                {
                    string destinationDirectory = string.Format(@"{0}\{1}", Utilities_Directory.MyDocumentFolderPath, helpSubpath);

                    // The folder must exist before decryption writes the .chm file into it.
                    if (!Directory.Exists(destinationDirectory))
                    {
                        Directory.CreateDirectory(destinationDirectory);
                    }

                    Utilities_FileEncryptor.DecryptFile("<HELP_FILE_KEY>", "<HELP_FILE_PASSWORD>",
                                                         sourceFile,
                                                         String.Format(@"{0}\{1}\{2}.chm",
                                                                       Utilities_Directory.MyDocumentFolderPath,
                                                                       helpSubpath,
                                                                       a_baseName));
                }
                catch (FileNotFoundException exFnf)
                {
                    // Only these two exception types are handled here. Any other exception
                    // propagates and makes ValidateInitialHelpFiles return false.
                    Console.WriteLine(string.Format("File : {0} not found.", exFnf.FileName));
                }
                catch (ArgumentNullException exAne)
                {
                    Console.WriteLine(string.Format("Null value argument : {0}", exAne.ParamName));
                }
            }
        }
    }
}
