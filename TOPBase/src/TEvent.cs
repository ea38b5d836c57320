/*
 * Holds the identity of one event as plain settable fields: layer, component id, source, message
 * id and priority. All fields start at zero except the layer. The nested enums name the parts of
 * an event id, synchronous or asynchronous delivery, and event kinds, but no member of the class
 * itself uses them.
 */
namespace TOPBase
{
    /// <summary>
    /// Describes one event: its layer, component, source, message id and priority.
    /// </summary>
    public class TEvent
    {
        #region Module Member
        /// <summary>
        /// Names the parts of an event id, in order.
        /// </summary>
        public enum IdComponent
        {
            Type,
            Layer,
            Component,
            Source,
            MsgId,
            Priority
        };
        public enum Method
        {
            Synchronous,
            Asynchronous
        };
        public enum Type
        {
            All,
            Trace,
            Error,
            Message
        };
        #endregion

        #region Constructor
        public TEvent()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Each property is a plain get/set with no validation, so any byte or short value is
        /// accepted as given.
        /// </summary>
        public byte ComponentId
        {
            set
            {
                m_nComponentId = value;
            }
            get
            {
                return m_nComponentId;
            }
        }

        public TLayer Layer
        {
            set
            {
                m_nLayer = value;
            }
            get
            {
                return m_nLayer;
            }
        }

        public short Source
        {
            set
            {
                m_nSource = value;
            }
            get
            {
                return m_nSource;
            }
        }

        public short MsgId
        {
            set
            {
                m_nMsgId = value;
            }
            get
            {
                return m_nMsgId;
            }
        }

        public byte Priority
        {
            set
            {
                m_nPriority = value;
            }
            get
            {
                return m_nPriority;
            }
        }

        #endregion

        #region Data Members
        /// <summary>
        /// The layer starts as UNKNOWN until it is assigned.
        /// </summary>
        private TLayer m_nLayer = TLayer.UNKNOWN;
        /// <summary>
        /// With the parameterless constructor, component, source, message id and priority all read
        /// as 0 until assigned.
        /// </summary>
        private byte m_nComponentId = 0;
        private short m_nSource = 0;
        private short m_nMsgId = 0;
        private byte m_nPriority = 0;
        #endregion
    };
}
