/*
 * Keeps the application's user preferences in static fields and persists them to one XML file in
 * the user's Personal folder. Save writes the current values, including the user dimensions, to a
 * side file that then replaces the real one, and raises UserDimensionsChanged when it succeeds.
 * Load reads that file back into the same fields. Values missing from the file fall back to fixed
 * defaults, except AllowSpecificInstance, which keeps its current value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace OPSupport
{
    public static class TUserPreferences
    {
        #region Constants
        /// <summary>
        /// The file sits in the user's Personal folder. Save creates the folders on this path;
        /// Load does not.
        /// </summary>
        private static readonly string UserPreferencesFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\Tracer TU\\User Preferences\\UserPreferences.xml";
        private const string USER_PREFERENCES = "UserPreferences";
        private const string REFRESH_RATE = "RefreshRate";
        private const string UNIT_SYSTEM = "UnitSystem";
        private const string SHOW_START_DIALOG = "ShowStartDialog";
        private const string SELECT_NAME_FOR_EDIT = "SelectNameforEdit";
        private const string ALLOW_SPECIFIC_INDEX = "AllowSpecificIndex";

        private const string DIMENSION = "Dimension";
        private const string NAME = "name";
        private const string ID = "id";
        private const string UNIT = "unit";
        private const string PRODUCT_TYPE = "producttype";

        #endregion
        #region Fields

        private static TUnitSystem m_UnitSystem = TUnitSystem.SI;
        private static int m_TUHeartbeatInterval = 5;
        private static bool m_FilterEnabled = true;
        private static bool m_ShowStartDialog = true;
        private static bool m_SelectName = false;
        /// <summary>
        /// Shared list instance that Load clears and refills in place, while the UserDimensions
        /// setter swaps in a different list, which Save then writes.
        /// </summary>
        private static List<IDimension> m_UserDimensions = new List<IDimension>();

        #endregion
        #region Events
        /// <summary>
        /// Raised only at the end of a successful Save, once the file is in place; Load does not
        /// raise it.
        /// </summary>
        public static event UserDimensionsChangedHandler UserDimensionsChanged;
        #endregion
        #region Properties
        public static TUnitSystem UnitSystem
        {
            get { return m_UnitSystem; }
            set { m_UnitSystem = value; }
        }

        public static int TUHeartBeatInterval
        {
            get { return m_TUHeartbeatInterval; }
            set { m_TUHeartbeatInterval = value; }
        }
        /// <summary>
        /// This value is not stored
        /// </summary>
        public static bool FilterEnabled
        {
            get { return m_FilterEnabled; }
            set { m_FilterEnabled = value; }
        }

        public static bool AllowSpecificInstance { get; set; }

        public static List<IDimension> UserDimensions
        {
            get { return m_UserDimensions; }
            set { m_UserDimensions = value; }
        }

        public static bool ShowStartDialog
        {
            get { return m_ShowStartDialog; }
            set { m_ShowStartDialog = value; }
        }
        public static bool SelectNameforEdit
        {
            get { return m_SelectName ; }
            set { m_SelectName = value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Stores the user preferences to an existing or new file
        /// </summary>
        public static void Save()
        {
            try
            {
                // The new file is written beside the old one, which it replaces only once complete,
                // so a failure leaves the old file as it was.
                string l_newFilePath = UserPreferencesFilePath + ".new";

                // Creates every missing folder on the path and does nothing for folders that
                // already exist.
                Directory.CreateDirectory(Path.GetDirectoryName(UserPreferencesFilePath));
                XmlWriter writer = new XmlTextWriter(l_newFilePath, null);
                writer.WriteStartDocument();
                writer.WriteStartElement(USER_PREFERENCES);
                // Each WriteStartAttribute implicitly closes the previous attribute. Bools are
                // written as True or False and the unit system as its enum name, which Load parses
                // back.
                writer.WriteStartAttribute(REFRESH_RATE);
                writer.WriteString(m_TUHeartbeatInterval.ToString());
                writer.WriteStartAttribute(UNIT_SYSTEM);
                writer.WriteString(m_UnitSystem.ToString());
                writer.WriteStartAttribute(SHOW_START_DIALOG);
                writer.WriteString(m_ShowStartDialog.ToString());
                writer.WriteStartAttribute(SELECT_NAME_FOR_EDIT);
                writer.WriteString(m_SelectName.ToString());
                writer.WriteStartAttribute(ALLOW_SPECIFIC_INDEX);
                writer.WriteString(AllowSpecificInstance.ToString());
                // The loop casts each item to TDimension, so any other IDimension in the list
                // throws an InvalidCastException, which the catch below writes to the console.
                foreach (TDimension item in UserDimensions)
                {
                    // The id attribute holds the numeric enum value rather than the member name;
                    // for example, a member whose value is 7 is written as id="7".
                    Dimensionality dim = item.Dimensionality;
                    writer.WriteStartElement(DIMENSION);
                    writer.WriteStartAttribute(NAME);
                    writer.WriteString(item.Key);
                    writer.WriteStartAttribute(ID);
                    writer.WriteString(((int)dim).ToString());
                    writer.WriteStartAttribute(UNIT);
                    writer.WriteString(item.CurrentUnit.UnitContract);
                    // producttype is written only when it is set, and Load leaves ProductType
                    // unset when the attribute is absent.
                    if (!string.IsNullOrEmpty(item.ProductType))
                    {
                        writer.WriteStartAttribute(PRODUCT_TYPE);
                        writer.WriteString(item.ProductType);
                    }
                    writer.WriteEndAttribute();
                    writer.WriteEndElement();

                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();
                // File.Move throws if the target already exists, so the old file is deleted first;
                // between the two calls no preferences file exists at the path.
                if (File.Exists(UserPreferencesFilePath))
                {
                    File.Delete(UserPreferencesFilePath);
                }
                File.Move(l_newFilePath, UserPreferencesFilePath);

                if (UserDimensionsChanged != null)
                {
                    UserDimensionsChanged();
                }
            }
            catch (Exception x)
            {
                // Errors are only written to the console and are not rethrown, so the event having
                // been raised is the only sign that Save succeeded.
                Console.WriteLine(x.Message);
            }
        }

        /// <summary>
        /// Loads the user preferences from a file
        /// </summary>
        public static void Load()
        {
            // Without the file every field keeps its current value, including UserDimensions,
            // which is cleared only once the file is known to exist.
            if (File.Exists(UserPreferencesFilePath))
            {

                // The list is cleared before parsing, so if the XML fails to load, the exception
                // leaves Load with the list empty.
                UserDimensions.Clear();

                XmlDocument xmlDocument = new XmlDocument();
                // A null resolver stops the document from fetching external resources such as DTDs
                // while loading.
                xmlDocument.XmlResolver = null;

                xmlDocument.Load(UserPreferencesFilePath);

                XmlNode node = xmlDocument.SelectSingleNode("//" + USER_PREFERENCES);

                if (node != null && node.Attributes != null)
                {
                    // RefreshRate and UnitSystem are required: the indexer returns null for a
                    // missing attribute, and the .Value access then throws a
                    // NullReferenceException out of Load.
                    string refreshRate = node.Attributes[REFRESH_RATE].Value;
                    string unitSystem = node.Attributes[UNIT_SYSTEM].Value;
                    XmlAttribute ssd = node.Attributes[SHOW_START_DIALOG];
                    XmlAttribute sn = node.Attributes[SELECT_NAME_FOR_EDIT];
                    // Defaults used when the file lacks these attributes, so a file without
                    // ShowStartDialog resets it to true rather than keeping the current value.
                    string showStartDialog = "true";
                    string selectName = "false";
                    if (sn != null)
                        selectName = sn.Value;
                   
                    if (ssd != null)
                        showStartDialog = ssd.Value;

                    m_TUHeartbeatInterval = Convert.ToInt32(refreshRate);
                    // Enum.Parse is case-sensitive here and throws ArgumentException for a name
                    // that is not in TUnitSystem; for example, SI parses but si does not.
                    m_UnitSystem = (TUnitSystem)Enum.Parse(typeof(TUnitSystem), unitSystem);
                    m_ShowStartDialog = Convert.ToBoolean(showStartDialog);
                    m_SelectName = Convert.ToBoolean(selectName);
                    XmlAttribute specificIndex = node.Attributes[ALLOW_SPECIFIC_INDEX];
                    if (specificIndex != null)
                    {
                        AllowSpecificInstance = Convert.ToBoolean(specificIndex.Value);
                    }
                    // ChildNodes also holds text and comment nodes; their Attributes is null, so
                    // the check below skips them.
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        Dimensionality dim;
                        string _productType = null;
                        if (child.Attributes != null)
                        {
                            try
                            {
                                // A missing id makes the indexer return null and a non-numeric id
                                // fails to parse; either way control passes to the name fallback
                                // and the product type is never read.
                                dim = (Dimensionality)(Int32.Parse(child.Attributes[ID].Value));
                                XmlAttribute productTypeAttribute = child.Attributes[PRODUCT_TYPE];
                                if (productTypeAttribute != null)
                                {
                                    _productType = productTypeAttribute.Value;
                                }
                            }
                            catch 
                            {
                                try
                                {
                                    //Maintaing the backwards compatibility of reading the name
                                    string value = child.Attributes[NAME].Value;
                                    // Reads the dimension by its enum member name for elements
                                    // without a usable numeric id; an unknown name becomes None
                                    // and the element is skipped.
                                    dim = (Dimensionality)Enum.Parse(typeof(Dimensionality), value);
                                }
                                catch 
                                {
                                    dim = Dimensionality.None;
                                }
                            }
                            // Dimensionality.None marks an unreadable element, which is dropped
                            // rather than added.
                            if (!dim.Equals(Dimensionality.None))
                            {
                                // The unit attribute is read outside the try blocks, so a
                                // Dimension element without one throws out of Load, leaving only
                                // the elements read before it in the list.
                                string unit = child.Attributes[UNIT].Value;
                                TDimension newDim = new TDimension(dim, unit);
                                if (_productType != null)
                                {
                                    newDim.ProductType = _productType;
                                }
                                UserDimensions.Add(newDim);

                            }
                        }
                    }
                }
            }
            else
            {
                Console.WriteLine(string.Format("File {0} not found", UserPreferencesFilePath));
            }
        }
        #endregion
    }
}
