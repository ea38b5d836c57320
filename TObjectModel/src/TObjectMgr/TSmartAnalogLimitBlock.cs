/*
 * Holds one analog limit entry as a smart value, made of a float limit, entry and exit class
 * numbers, and an expanded-message object id. The default constructor tags the value as TEXT. The
 * copy constructor copies all four fields from another block, and DeepCopy uses it to make an
 * independent block. Only setting Limit clears IsNull; the other setters leave it as it is.
 */
namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// 
    /// </summary>
    public class TSmartAnalogLimitBlock : TSmartValue
    {
        /// <summary>
        /// 
        /// </summary>
        public TSmartAnalogLimitBlock()
            : base()
        {
            // A container whose ElementDataType is TEXT will accept this block in its
            // ValidateSmartValue check.
            IntrinsicDataType = TOPBase.TBACnetDataType.TEXT;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="otherBlock"></param>
        public TSmartAnalogLimitBlock(TSmartAnalogLimitBlock otherBlock)
            : base(otherBlock)
        {
            // A null source copies none of these fields, so they keep their initial values.
            if (otherBlock != null)
            {
                Limit = otherBlock.Limit;
                EntryClass = otherBlock.EntryClass;
                ExitClass = otherBlock.ExitClass;
                // The ExpandedMessage setter passes type and instance into this block's own id
                // object, so the two blocks hold separate TSmartObjectId instances.
                ExpandedMessage = otherBlock.ExpandedMessage;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        public float Limit
        {
            get
            {
                return m_limit;
            }
            set
            {
                m_limit= value;
                // Assigning any limit, including 0, marks the value as non-null.
                IsNull = false;
            }
        }
        private float m_limit = 0;

        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        public uint EntryClass
        {
            get
            {
                return m_entryClass;
            }
            set
            {
                m_entryClass = value;
            }
        }
        private uint m_entryClass = 0;
        
        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        public uint ExitClass
        {
            get
            {
                return m_exitClass;
            }
            set
            {
                m_exitClass = value;
            }
        }
        private uint m_exitClass = 0;

        /// <summary>
        /// 
        /// </summary>
        /// <value></value>
        public TSmartObjectId ExpandedMessage
        {
            get
            {
                return m_expandedMessage;
            }
            set
            {
                // This can be null
                if (value != null)
                {
                    // A null assignment is ignored and the previous type and instance stay in
                    // place.
                    m_expandedMessage.Set(value.ObjectType, value.ObjectInstance);
                }
            }
        }
        /// <summary>
        /// Created at construction and never replaced, so the getter does not return null.
        /// </summary>
        private TSmartObjectId m_expandedMessage = new TSmartObjectId();

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override TSmartValue DeepCopy()
        {
            return new TSmartAnalogLimitBlock(this);
        }
    }
}
