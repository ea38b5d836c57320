/*
 * Holds a fixed set of contract name strings as static instances. The constructor is private, so
 * only the five fields below exist, and callers read the string through value.
 */
namespace OPSupport.App
{
    /// <summary>
    /// Contract names of the values AppIMCDeviceConfig creates.
    /// </summary>
    internal sealed class eTypeCatalog
    {
        /// <summary>
        /// Set once by the constructor and read-only after that, such as "obix:int".
        /// </summary>
        public readonly string value;

        private eTypeCatalog(string a_value)
        {
            value = a_value;
        }

        public static readonly eTypeCatalog obix_Nil = new eTypeCatalog("obix:Nil");
        public static readonly eTypeCatalog obix_int = new eTypeCatalog("obix:int");
        public static readonly eTypeCatalog melremex_imcMakeConfigInstance_v1 = new eTypeCatalog("melremex:imcMakeConfigInstance_v1");
        public static readonly eTypeCatalog melremex_imcConfiguration_v1 = new eTypeCatalog("melremex:imcConfiguration_v1");
        public static readonly eTypeCatalog melremex_imcDeviceIndex_v1 = new eTypeCatalog("melremex:imcDeviceIndex_v1");
    }
}
