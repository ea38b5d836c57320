using System;
using System.Diagnostics.CodeAnalysis;
using TOPBase;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Summary description for TSmartObjectPropertyReference.
    /// </summary>
    public class TSmartObjectPropertyReference : TSmartValue
    {
        #region Public Functions

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartObjectPropertyReference"/> class.
        /// </summary>
        public TSmartObjectPropertyReference()
        {
            // A new reference starts with an empty object id, the default property identifier and
            // an index of -1.
            IntrinsicDataType = TBACnetDataType.BACNET_APPLICATION_TAG_OBJECTPROPERTYREFERENCE;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartObjectPropertyReference"/> class.
        /// </summary>
        /// <param name="propertyReference">The property reference.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TSmartObjectPropertyReference(TSmartObjectPropertyReference propertyReference)
            : base(propertyReference)
        {
            if (propertyReference.ObjectId != null)
            {
                // The object id is deep copied so that the copy and the source never share one
                // mutable id.
                m_objectId = propertyReference.ObjectId.DeepCopy() as TSmartObjectId;
            }

            m_propertyIdentifier = propertyReference.PropertyIdentifier;
            m_propertyIndex = propertyReference.PropertyIndex;
        }

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns></returns>
        public override TSmartValue DeepCopy()
        {
            return new TSmartObjectPropertyReference(this);
        }

        #endregion Public Functions

        #region getters/setters

        /// <summary>
        /// Gets/sets the Object ID.
        /// </summary>
        /// <value>The object id.</value>
        public TSmartObjectId ObjectId
        {
            get
            {
                return m_objectId;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                m_objectId = value;
                // The reference is null exactly when its object id is null, so assigning an empty
                // id marks the whole reference null.
                IsNull = value.IsNull;
                State = TPropertyStatus.VALUE_CHANGED;
            }
        }

        /// <summary>
        /// Gets/sets the property identifier.
        /// </summary>
        /// <value>The property identifier.</value>
        public int PropertyIdentifier
        {
            get
            {
                return m_propertyIdentifier;
            }
            set
            {
                m_propertyIdentifier = value;
                // Changing the identifier marks a change but leaves IsNull alone, unlike setting
                // the object id or the index.
                State = TPropertyStatus.VALUE_CHANGED;
            }
        }

        /// <summary>
        /// Gets/sets the property index.
        /// </summary>
        /// <value>The index of the property.</value>
		public int PropertyIndex
		{
			get
			{
				return m_propertyIndex;
			}
			set
			{
				// Any index, including -1, clears IsNull.
				m_propertyIndex = value;
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
			}
		}

        #endregion

        #region Variables

        private TSmartObjectId m_objectId = new TSmartObjectId();
        private int m_propertyIdentifier = 42949672;
        /// <summary>
        /// -1 is the same value that the indexed accessors in this model treat as the whole value.
        /// </summary>
        private int m_propertyIndex = -1;

        #endregion
    }
}
