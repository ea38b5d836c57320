/*
 * Builds an untyped DataSet of eight tables whose schemas come from short column strings. The
 * constructor passes each table name and column string to AddTable, which splits the string on '|'
 * into groups of string, int and object columns and adds them in order. The required and
 * discovered tables of each pair share one string, so their columns match.
 */
using System;
using System.Data;

namespace OPSupport.App
{
    /// <summary>
    /// The device, variable, profile and index type lists that TLLIDBindingInterface reads from the
    /// controller, one table each.
    /// </summary>
    public class LLIDDeviceLists : DataSet
    {
        public LLIDDeviceLists()
        {
            string header = "DisplayName Href ProfileRef BindingStatus|DRN ProfileId NodeNumber DeviceListsType|HWRev SWRev HWPartNum SWPartNum SerializedDateCode";
            // The trailing '|' leaves an empty third group, so these tables get no object columns.
            string varList = "IndexName|DRN IndexValue NodeNumber|";
            AddTable("RequiredDevHeader", header);
            AddTable("DiscoveredDevHeader", header);
            AddTable("ReqDevVarList", varList);
            AddTable("DiscDevVarList", varList);
            AddTable("ProfileHeader", "DisplayName Href|ProfileId HWPartNum SWPartNum|FullHWPartNum FullSWPartNum");
            AddTable("ProfileVarList", "IndexName DisplayName|ProfileId NumberOfCompounds BitCompoundType|IsInput IsOutput NonVolatile ByteLength IsUserAccessible IndexTypeVal");
            AddTable("ProfileVarBitCompoundDef", "IndexName SubIndexName DisplayName|ProfileId BitDefValue|CompoundByteLength CompoundOffSet");
            AddTable("IndexTypeList", "IndexTypeName DisplayName|Length|IsSigned Offset Multiplier InvalidVal Description UnitText DataType");
        }

        /// <summary>
        /// Adds a table whose columns are given as "text columns|int columns|other columns".
        /// </summary>
        private void AddTable(string a_Name, string a_Columns)
        {
            DataTable table = Tables.Add(a_Name);
            Type[] types = { typeof(string), typeof(int), typeof(object) };
            // A column string may hold at most three groups, matched to types by position:
            // "IndexTypeName DisplayName|Length|IsSigned ..." gives two string columns, one int
            // column and object columns for the rest.
            string[] groups = a_Columns.Split('|');
            for (int i = 0; i < groups.Length; i++)
            {
                // RemoveEmptyEntries skips doubled spaces and empty groups.
                foreach (string column in groups[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    table.Columns.Add(column, types[i]);
                }
            }
        }
    }
}
