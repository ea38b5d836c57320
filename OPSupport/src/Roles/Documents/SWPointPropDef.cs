namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// One property definition of a software point group in a points role: the property URI with
    /// its override type and display ID.
    /// </summary>
    public class SWPointPropDef
    {
        public SWPointPropDef()
        {
        }

        public SWPointPropDef(SWPointPropDef a_rhs)
        {
            PropertyUri = a_rhs.PropertyUri;
            OverrideType = a_rhs.OverrideType;
            DisplayID = a_rhs.DisplayID;
        }

        public string PropertyUri { get; set; }
        public string OverrideType { get; set; }
        public string DisplayID { get; set; }
    }
}
