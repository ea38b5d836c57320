namespace TMetadata {
    using System.Xml.Serialization;
    
    
    /// <remarks>
    /// A family definition file; idx names its TFamilyType member.
    /// </remarks>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class Profile {
        
        private string idxField;
        
        private string filePathField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string idx {
            get {
                return this.idxField;
            }
            set {
                this.idxField = value;
            }
        }
        
        /// <remarks>The file the definition was read from; not written back.</remarks>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string FilePath {
            get {
                return this.filePathField;
            }
            set {
                this.filePathField = value;
            }
        }
    }
}
