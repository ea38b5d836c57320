namespace Melremex.TTU.Data
{
    /// <summary>
    /// Implements ISoftwareReference for SC and is only used by TSCPointsFacility and TSCPointsSoftware
    /// </summary>
    internal class TSoftwareReference : TReferenceBase, ISoftwareReference
    {
        internal TSoftwareReference()
            : base()
        {
        }

        internal TSoftwareReference(TSCRegisteredObject a_regObj)
        {
            ReferenceName = a_regObj.Name;
            ReferenceUri = a_regObj.ObjectOwnedUri;
        }
    }

    /// <summary>
    /// Implements IEquipmentAttribute for SC and is only used by TSCPointsEquipment
    /// </summary>
    internal class TEquipmentAttribute : TReferenceBase, IEquipmentAttribute
    {
        public string BacknetRef
        {
            get;
            private set;
        }

        public string DisplayName 
        {
            get 
            {
                // A null or empty display name falls back to ReferenceName, so sorting never sees
                // an empty key unless both are empty.
                if (string.IsNullOrEmpty(m_displayName))
                    return ReferenceName;
                return m_displayName; 
            }
        }

        internal TEquipmentAttribute(string a_name, string a_displayName, string a_equipUri, string a_backnetRef)
        {
            ReferenceName = a_name;
            m_displayName = a_displayName;
            ReferenceUri = a_equipUri;
            BacknetRef = a_backnetRef;
        }

        /// <summary>
        /// Utility static function is passed as IComparer to Sort function in order to sort an array of IEquipmentAttribute based on its DisplayName
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        internal static int DisplayNameComparer(IEquipmentAttribute x, IEquipmentAttribute y)
        {
            // A null DisplayName on x throws. The ordering is culture-sensitive string comparison.
            return x.DisplayName.CompareTo(y.DisplayName);
        }

        readonly string m_displayName;
    }
}
