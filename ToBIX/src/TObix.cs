namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    using System;

    /// <summary>
    /// oBIX 1.0 element and attribute names.
    /// </summary>
    public static class TObix
    {
        public const String s_ObixNameSpacePrefix = "obix";
        public const String s_Colon = ":";
        public const String s_EvoxUnNamed = "EvoxUnNamed";

        public const String s_Obj = "obj";
        public const String s_Bool = "bool";
        public const String s_Int = "int";
        public const String s_Real = "real";
        public const String s_Str = "str";
        public const String s_Enum = "enum";
        public const String s_Abstime = "abstime";
        public const String s_Reltime = "reltime";
        public const String s_Date = "date";
        public const String s_Time = "time";
        public const String s_Uri = "uri";
        public const String s_List = "list";
        public const String s_Op = "op";
        public const String s_Ref = "ref";
        public const String s_Err = "err";
        public const String s_Feed = "feed";

        public const String s_Name = "name";
        public const String s_Href = "href";
        public const String s_Is = "is";
        public const String s_Val = "val";
        public const String s_Null = "null";
        public const String s_Display = "display";
    }

    public static class TObixTag
    {
        public const String cOBJ = TObix.s_Obj;
        public const String cREF = TObix.s_Ref;
        public const String cERR = TObix.s_Err;
    }

    public static class TObixAttribute
    {
        public const String cIS = TObix.s_Is;
    }
}
