namespace TMetadata {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TMetadata.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA {
            get {
                return ResourceManager.GetString("ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA", resourceCulture);
            }
        }
        
        internal static string AttributeUnsupported {
            get {
                return ResourceManager.GetString("AttributeUnsupported", resourceCulture);
            }
        }
        
        internal static string EVOX_METADATA_CHILD_ALREADY_PARENTED {
            get {
                return ResourceManager.GetString("EVOX_METADATA_CHILD_ALREADY_PARENTED", resourceCulture);
            }
        }
        
        internal static string EVOX_METADATA_DUPLICATE_CHILD {
            get {
                return ResourceManager.GetString("EVOX_METADATA_DUPLICATE_CHILD", resourceCulture);
            }
        }
        
        internal static string EvoxMetadataLoadFailed {
            get {
                return ResourceManager.GetString("EvoxMetadataLoadFailed", resourceCulture);
            }
        }
        
        internal static string EvoxMetadataLoadFailedFor {
            get {
                return ResourceManager.GetString("EvoxMetadataLoadFailedFor", resourceCulture);
            }
        }
        
        internal static string InterfaceNotSupported {
            get {
                return ResourceManager.GetString("InterfaceNotSupported", resourceCulture);
            }
        }
        
        internal static string SET_OPERATION_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("SET_OPERATION_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string SpecializationNotValid {
            get {
                return ResourceManager.GetString("SpecializationNotValid", resourceCulture);
            }
        }
        
        internal static string WRITE_OPERATION_NOT_SUPPORTED_FOR_EVOX_META {
            get {
                return ResourceManager.GetString("WRITE_OPERATION_NOT_SUPPORTED_FOR_EVOX_META", resourceCulture);
            }
        }
    }
}
