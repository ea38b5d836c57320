namespace Melremex.TTU.Data.UC400.Config
{
    /// <summary>
    /// The configuration questions and their enumerations.
    /// </summary>
    public class ConfigData : System.Data.DataSet
    {
        public class ConfigQuestionsDataTable : System.Data.DataTable { }
        public class ConfigEnumerationsDataTable : System.Data.DataTable { }
    }
}
