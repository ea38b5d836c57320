/*
 * Carries per-call options into the Encode_Val overrides of the encoder/decoder classes. It is a
 * plain holder of independent get/set properties, with no validation and no links between them.
 * The absolute-time and boolean encoders receive it but read none of its values, so setting it
 * does not change their output.
 */
namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    public class TObixEncodeParameters
    {
        /// <summary>
        /// The constructor assigns nothing, so ListOf and OverrideNameFacet start as null and all
        /// four flags start as false until a caller sets them.
        /// </summary>
        public TObixEncodeParameters()
        {
        }

        private string m_strListOf;
        public string ListOf
        {
            get
            {
                return m_strListOf;
            }
            set
            {
                m_strListOf = value;
            }
        }
        private bool m_bEncodeIsFacet;
        public bool EncodeIsFacet
        {
            get
            {
                return m_bEncodeIsFacet;
            }
            set
            {
                m_bEncodeIsFacet = value;
            }
        }
        private bool m_bIsListItem;
        public bool IsListItem
        {
            get
            {
                return m_bIsListItem;
            }
            set
            {
                m_bIsListItem = value;
            }
        }
        private bool m_bInstanceCreateRequest;
        public bool IsInstanceCreateRequest
        {
            get
            {
                return m_bInstanceCreateRequest;
            }
            set
            {
                m_bInstanceCreateRequest = value;
            }
        }
        private bool m_bControlReleaseRequest;
        public bool IsControlRealeaseRequest
        {
            get
            {
                return m_bControlReleaseRequest;
            }
            set
            {
                m_bControlReleaseRequest = value;
            }
        }
        private string m_strOverrideNameFacet;
        public string OverrideNameFacet
        {
            get
            {
                return m_strOverrideNameFacet;
            }
            set
            {
                m_strOverrideNameFacet = value;
            }
        }
    }
}
