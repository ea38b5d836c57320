namespace Functions.Utilities
{
    /// <summary>
    /// A named item of a selection list, with the folder it was found in. Shows its name.
    /// </summary>
    public class Utilities_ObixRangeItem
    {
        public Utilities_ObixRangeItem(string a_Name, string a_Folder)
        {
            Name = a_Name;
            Folder = a_Folder;
        }

        public string Name { get; private set; }
        public string Folder { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
