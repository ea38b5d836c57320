using OPSupport;
using static OPSupport.TAbout;

namespace Melremex.TTU.TTUFramework
{
    /// <summary>
    /// Implementation of the TOperatorDisplay_v2 about node for a TD7.
    /// </summary>
    internal class TOperatorDisplay_TD7 : TOperatorDisplay_v2
    {
        #region Member Variables

        /// <summary>
        /// Stored without the dot; IsValidFileExtension adds it when comparing.
        /// </summary>
        private static readonly string[] m_ValidExtensionsForFileTransfer = new string[] { "mod" };

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TOperatorDisplay_TD7 class.
        /// </summary>
        /// <param name="about">The OperatorDisplay's about object.</param>
        /// <param name="parent">the connection device</param>
        public TOperatorDisplay_TD7(AboutOperatorDisplay about, TDevice parent)
            : base(about, parent)
        {
            // Registers the display's address with the connection manager, for a TD12 as well.
            TConnectionManager.UniqueInstance.AddDevice(ConnectionInfo.Address);
        }

        /// <summary>
        /// Determines whether [is valid file extension] [the specified a_ file extension].
        /// </summary>
        /// <param name="a_FileExtension">should contain period.</param>
        /// <returns>
        /// 	<c>true</c> if [is valid file extension] [the specified a_ file extension]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsValidFileExtension(string a_FileExtension)
        {
            bool isValid = false;
            // Throws on a null extension; the input must include the leading dot, e.g. ".mod"
            // passes and "mod" fails.
            string fileExtInQuestion = a_FileExtension.ToLower();

            // Uses the virtual property, so a subclass that overrides the list changes what passes
            // here.
            foreach (string ext in ValidExtensionsForFileTransfer)
            {
                isValid = fileExtInQuestion.Equals(string.Format(".{0}", ext.ToLower()));
                if (isValid)
                {
                    break;
                }
            }

            return isValid;
        }

        #endregion

        /// <summary>
        /// Gets the collection of valid file extensions (without the "dot").
        /// </summary>
        public override System.Collections.Generic.ICollection<string> ValidExtensionsForFileTransfer
        {
            get { return m_ValidExtensionsForFileTransfer; }
        }

        /// <summary>
        /// Gets DeviceType of this instance.
        /// </summary>
        /// <value>Device Type 0x06</value>
        public override DeviceType DeviceType
        {
            get { return DeviceType.OperatorDisplay_TD7; }
            set { }
        }

        /// <summary>
        /// Gets the name of the location and fileNameWithExtension of the file transfer.
        /// </summary>
        /// <param name="fileNameWithExtension">Name of the file.</param>
        /// <returns></returns>
        public override string GetLocationForFileTransfer(string fileNameWithExtension)
        {
            // Every file goes to "app" whatever its name.
            return "app";
        }

        /// <summary>
        /// Gets the name of file used for FileTransferUIDataHandler
        /// </summary>
        /// <param name="a_fileUri"> file Uri</param>
        /// <returns>As stored in the device</returns>
        protected override string GetFileUri(string a_fileUri)
        {
            // e.g. "disp.mod" gives "/tmp/disp.mod".
            return "/tmp/" + a_fileUri;
        }
    }
}
