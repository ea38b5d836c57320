using TObjectModel;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
    /// <summary>
    /// This class contains all the utility Method.
    /// </summary>
    class AppUtility
    {
        /// <summary>
        /// True only for a non-null value that is neither a TSmartError nor carrying an Error, for
        /// example a failed read result.
        /// </summary>
        public static bool IsValidSmartValue(TObjectModel.TObjectMgr.TSmartValue a_SmartValue)
        {
            return a_SmartValue != null && !(a_SmartValue is TObjectModel.TObjectMgr.TSmartError) && a_SmartValue.Error == null;
        }
    }
}
