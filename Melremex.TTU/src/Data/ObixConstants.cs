namespace Melremex.TTU.Data
{
    /// <summary>
    /// This module contains Obix constants for the Obix data types.
    /// </summary>
    internal class ObixConstants
    {
        /// <summary>
        /// Constant for object data type.
        /// </summary>
        internal const string OBIX_OBJ = "obix:obj";

        /// <summary>
        /// Constant for nil data type.
        /// </summary>
        internal const string OBIX_NIL = "obix:Nil";

        /// <summary>
        /// Constant for integer data type.
        /// </summary>
        internal const string OBIX_INT = "obix:int";

        /// <summary>
        /// Constant for real number data type.
        /// </summary>
        internal const string OBIX_REAL = "obix:real";

        /// <summary>
        /// Constant for bool  data type.
        /// </summary>
        internal const string OBIX_BOOL = "obix:bool";

        /// <summary>
        /// Constant for uri data type.
        /// </summary>
        internal const string OBIX_URI = "obix:uri";
        /// <summary>
        /// Constant for HistoryFilter data type.
        /// </summary>
        internal const string OBIX_HISTORY_FILTER = "obix:HistoryFilter";

        /// <summary>
        /// Constant for HistoryQueryOut data type.
        /// </summary>
        internal const string OBIX_HISTORY_QUERY_OUT = "obix:HistoryQueryOut";
    }
}
