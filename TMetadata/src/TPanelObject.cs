namespace TMetadata
{
    /// <summary>
    /// Panel object information structure.
    /// </summary>
    public struct TPanelObject
    {
        #region Construction

        /// <summary>
        /// Panel object constructor.
        /// </summary>
        /// <param name="name">Object name.</param>
        /// <param name="type">Object type.</param>
        /// <param name="version">Object version.</param>
        public TPanelObject(string name, string type, string version)
        {
            // Fields can only be changed inside this assembly, through the internal setters.
            m_FileName = name;
            m_Type = type;
            m_Version = version;
        }

        #endregion

        #region Equality

        /// <summary>
        /// Equality of objects overload.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>TRUE (equal) or FALSE (not equal).</returns>
        public override bool Equals(object obj)
        {
            return
                (obj is TPanelObject) &&
                this.Equals((TPanelObject)obj);
        }

        /// <summary>
        /// Equality of objects.
        /// </summary>
        /// <param name="other">Panel object to compare to.</param>
        /// <returns>TRUE (equal) or FALSE (not equal).</returns>
        public bool Equals(TPanelObject other)
        {
            // Compares all three fields with ordinal string equality.
            return
                (FileName.Equals(other.FileName)) &&
                (Type.Equals(other.Type)) &&
                (Version.Equals(other.Version));
        }

        /// <summary>
        /// Get objects hash code value.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // Combines the same three fields Equals uses, so equal objects hash alike. XOR is
            // order-blind, so swapping the name and type values gives the same hash.
            return
                FileName.GetHashCode() ^
                Type.GetHashCode() ^
                Version.GetHashCode() ;
        }

        /// <summary>
        /// Equality operator overload.
        /// </summary>
        /// <param name="left">Panel object.</param>
        /// <param name="right">Panel object.</param>
        /// <returns>TRUE (equal) or FALSE (not equal).</returns>
        public static bool operator ==(TPanelObject left, TPanelObject right)
        {
            // Each cast boxes a separate copy, so the reference test never matches and the field
            // comparison below decides.
            bool equals = ((object)left == (object)right);
            if (!equals && (((object)left) != null) && ((object)right != null))
                equals = (left.FileName == right.FileName) &&
                    (left.Type == right.Type) && (left.Version == right.Version);
            return equals;
        }

        /// <summary>
        /// Not equal operator overload.
        /// </summary>
        /// <param name="left">Panel object.</param>
        /// <param name="right">Panel object.</param>
        /// <returns>TRUE (not equal) or FALSE (equal).</returns>
        public static bool operator !=(TPanelObject left, TPanelObject right)
        {
            return !(left == right);
        }

        #endregion

        public string FileName
        {
            get { return this.m_FileName; }
            internal set { this.m_FileName = value; }
        }

        public string Type
        {
            get { return this.m_Type; }
            internal set { this.m_Type = value; }
        }

        public string Version
        {
            get { return this.m_Version; }
            internal set { this.m_Version = value; }
        }

        #region Member variables

        private string m_FileName;     /// Object name.
        private string m_Type;         /// Object type.
        private string m_Version;      /// Object version.

        #endregion
    }
}
