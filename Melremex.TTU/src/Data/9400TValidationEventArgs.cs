/*
 * Event argument types for validation: the base carries an error description that starts empty,
 * and the derived type also keeps a point URI from which it derives a numeric index.
 */
using System;

namespace Melremex.TTU.Data
{
    internal class ValidationEventArgs : EventArgs
    {
        #region Constructor
        public ValidationEventArgs()
        {
            this.ErrorDescription = string.Empty;
        }
        #endregion

        #region Properties
        public string ErrorDescription { get; set; }
        #endregion
    }

    internal class IndexValidationEventArgs : ValidationEventArgs
    {
        #region Members
        private string m_pointUri;
        #endregion

        #region Constructor
        public IndexValidationEventArgs(string a_pointUri)
        {
            this.m_pointUri = a_pointUri;
        }
        #endregion

        #region Properties
        public Int32 Index
        { 
            get 
            { 
                Int32 returnValue = 0;

                // Trailing slashes go first, so "/evox/point/ai/12/" becomes ".../12" and the text
                // after the last slash parses to 12. With no slash past position 0 the index stays
                // 0, and a non-numeric last segment makes Convert.ToInt32 throw.
                string refStr = this.m_pointUri.TrimEnd('/');
                Int32 lastIndexOfSlash = refStr.LastIndexOf('/');

                if (lastIndexOfSlash > 0)
                {
                    returnValue = Convert.ToInt32(refStr.Substring(lastIndexOfSlash + 1));
                }

                return returnValue; 
            }
        }
        #endregion
    }
}
