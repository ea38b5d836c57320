/*
 * Each constant equals its own name, and the page passes it as the key to GetString on its
 * file-based resource manager, together with the page's current culture. Some tooltip keys are
 * passed as string literals instead of through these constants.
 */
namespace TResources
{
    /// <summary> Keys of the New_Plugin string table (I18N Resources). </summary>
    internal static class LOC
    {
        public const string s100000 = "s100000";
        public const string s100001 = "s100001";
        public const string s100002 = "s100002";
        public const string s100019 = "s100019";
        public const string s100020 = "s100020";
        public const string s100021 = "s100021";
        public const string s100022 = "s100022";
        public const string s100025 = "s100025";
        public const string s100049 = "s100049";
        public const string s100147 = "s100147";
        public const string s100148 = "s100148";
        public const string s100158 = "s100158";
        public const string s100159 = "s100159";
    }
}
