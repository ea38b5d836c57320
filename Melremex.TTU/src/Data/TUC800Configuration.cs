/*
 * Provides backup and restore entry points for the configuration of a parent device; both methods
 * return eOK. The constructor loads file-based string resources named "TTU_strings" from the "I18N
 * Resources" folder under the startup directory, and takes the culture from
 * Utilities_Globalization.
 */
using System.Globalization;
using System.Resources;
using System.ComponentModel;
using Functions;

using Functions.Utilities;

using OPSupport;

using TOPBase;




namespace Melremex.TTU.Data
{
	/// <summary>
	/// Summary description for TUC800Configuration.
    /// </summary>
	internal class TUC800Configuration
	{
		private readonly ResourceManager m_stringRes;
		/// <summary>
		/// The constructor replaces this initial "en" culture, which a readonly field allows.
		/// </summary>
		readonly CultureInfo thisCulture = new CultureInfo("en");
		readonly Utilities_Logger log = new Utilities_Logger();
        public TUC800Configuration(IDevice parentDevice)
        {
            // Passing null makes the resource manager use its default ResourceSet type.
            this.m_stringRes = ResourceManager.CreateFileBasedResourceManager("TTU_strings", Utilities_Directory.StartupDirectory + "\\I18N Resources", null);

            this.thisCulture = Utilities_Globalization.getCulturalInfo();
            ParentDevice = parentDevice;
        }


        IDevice ParentDevice { get; set; }
        
        #region Device configuration BackUp/Restore

        /// <param name="a_worker">a background worker for progress bar update</param>
        /// <param name="a_folderName">a folder to hold back up files</param>
        public TStatus BackUp(BackgroundWorker a_worker, string a_folderName)
        {

            return TStatus.eOK;
        }

        public TStatus Restore(BackgroundWorker a_worker, string a_folderName)
        {

            return TStatus.eOK;
        }

        #endregion
	}
}
