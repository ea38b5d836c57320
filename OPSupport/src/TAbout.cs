/*
 * Holds a controller's about data as a set of AboutItem, AboutSoftware and operator display
 * values. ReadLobbyAbout reads the about object through TControllerInfo and hands it to
 * parseAbout. parseAbout empties the software dictionary and the display list, then sends each
 * child value to UpdateAboutItem, which picks the target by the child's name. The constructor
 * fills every property with an empty placeholder, so callers can read .Value without null checks.
 * A new read replaces only the items it reports.
 */
namespace OPSupport
{
    using System;
    using System.Collections.Generic;
    using TMetadata;
    using TObjectModel.TObjectMgr;
    using OPSupport.App;

    /// <summary>
    /// About data of a controller, read from its /evox/about/ object. An item the controller does
    /// not report stays an AboutItem whose Value is null.
    /// </summary>
    public class TAbout : IAbout
    {
        private const string ABOUT_URI = "/evox/about/";

        /// <summary>
        /// One value of the about object with its display texts, taken from the instance metadata
        /// when present, otherwise from the type metadata.
        /// </summary>
        public class AboutItem
        {
            public AboutItem(TSmartValue a_sv)
            {
                // A null smart value leaves Value, DisplayName and Display all null. The
                // constructor and Item build their empty placeholders this way.
                if (a_sv != null)
                {
                    Value = a_sv.GetValue();
                    IMetadata metadata = a_sv.InstanceMetadata ?? a_sv.Metadata;
                    if (metadata != null)
                    {
                        DisplayName = metadata.DisplayName;
                        Display = metadata.Display;
                    }
                }
            }

            public object Value { get; private set; }
            public string DisplayName { get; private set; }
            public string Display { get; private set; }
        }

        /// <summary>
        /// Version, build, part number and description of one software item.
        /// </summary>
        public class AboutSoftware
        {
            public AboutSoftware(TSmartValue a_sv)
            {
                Version = Item(a_sv, "version");
                BuildNumber = Item(a_sv, "buildNumber");
                PartNumber = Item(a_sv, "partNumber");
                Description = Item(a_sv, "description");
            }

            public AboutItem Version { get; private set; }
            public AboutItem BuildNumber { get; private set; }
            public AboutItem PartNumber { get; private set; }
            public AboutItem Description { get; private set; }

            protected static AboutItem Item(TSmartValue a_sv, string a_Name)
            {
                // A null parent or a missing child both give an AboutItem built from null, so
                // every property stays non-null. For example, Item(null, "version") yields an item
                // whose Value is null.
                return new AboutItem((a_sv != null && a_sv.Contains(a_Name)) ? a_sv.GetSmartValue(a_Name) : null);
            }
        }

        /// <summary>
        /// An operator display attached to the controller; Metadata is that of the display list,
        /// whose Of names the display contract.
        /// </summary>
        public class AboutOperatorDisplay : AboutSoftware
        {
            public AboutOperatorDisplay(TSmartValue a_sv, IMetadata a_ListMetadata)
                : base(a_sv)
            {
                Name = Item(a_sv, "name");
                Type = Item(a_sv, "type");
                Path = Item(a_sv, "path");
                // Every display built from the same list gets that list's metadata, not metadata
                // of its own.
                Metadata = a_ListMetadata;
            }

            public AboutItem Name { get; private set; }
            public AboutItem Type { get; private set; }
            public AboutItem Path { get; private set; }
            public IMetadata Metadata { get; private set; }
        }

        private readonly string m_ServerAddress;

        public TAbout(string a_ServerAddress)
        {
            m_ServerAddress = a_ServerAddress;
            // The chained assignment makes all twelve properties point to one shared placeholder
            // instance. Sharing it is harmless because AboutItem has only private setters and is
            // never changed after construction.
            ServerName = ServerTime = ProductName = ProductVersion = UnitName = UnitSerialNumber = UnitModelNumber =
                UnitSalesOrderNumber = HardwareType = HardwarePartNumber = HardwareSerialNumber = RotarySettings = new AboutItem(null);
            BuildInformation = new AboutSoftware(null);
            OperatorDisplays = new List<AboutOperatorDisplay>();
            SoftwareItems = new Dictionary<string, AboutSoftware>();
        }

        public AboutItem ServerName { get; private set; }
        public AboutItem ServerTime { get; private set; }
        public AboutItem ProductName { get; private set; }
        public AboutItem ProductVersion { get; private set; }
        public AboutItem UnitName { get; private set; }
        public AboutItem UnitSerialNumber { get; private set; }
        public AboutItem UnitModelNumber { get; private set; }
        public AboutItem UnitSalesOrderNumber { get; private set; }
        public AboutItem HardwareType { get; private set; }
        public AboutItem HardwarePartNumber { get; private set; }
        public AboutItem HardwareSerialNumber { get; private set; }
        public AboutItem RotarySettings { get; private set; }
        public bool IsRunningBackupApp { get; private set; }
        public AboutSoftware BuildInformation { get; private set; }
        public List<AboutOperatorDisplay> OperatorDisplays { get; private set; }
        public Dictionary<string, AboutSoftware> SoftwareItems { get; private set; }

        public AboutSoftware ApplicationSoftware
        {
            // A missing key yields a new empty AboutSoftware on every call, and it is not stored
            // in SoftwareItems. Two reads of this property therefore return different instances.
            get { return SoftwareItems.ContainsKey("applicationSoftware") ? SoftwareItems["applicationSoftware"] : new AboutSoftware(null); }
        }

        public AboutSoftware BootSoftware
        {
            get { return SoftwareItems.ContainsKey("bootSoftware") ? SoftwareItems["bootSoftware"] : new AboutSoftware(null); }
        }

        /// <summary>
        /// Reads /evox/about/ from the controller; when the read fails the items keep their values.
        /// </summary>
        public void ReadLobbyAbout()
        {
            TSmartValue l_About = TControllerInfo.ReadController(m_ServerAddress, ABOUT_URI);
            if (l_About != null)
            {
                parseAbout(l_About);
            }
        }

        /// <summary>
        /// Takes every item of an about object already read.
        /// </summary>
        public void parseAbout(TSmartValue a_svAbout)
        {
            // Only the two collections are cleared here. The scalar items and IsRunningBackupApp
            // keep their earlier values when a new read omits them.
            OperatorDisplays.Clear();
            SoftwareItems.Clear();
            // The order of the children sets the order of OperatorDisplays.
            foreach (TSmartValue l_sv in a_svAbout.ConstituantSmartValues.Values)
            {
                UpdateAboutItem(l_sv);
            }
        }

        public void UpdateAboutItem(TSmartValue a_svAbout)
        {
            // Matching is exact and case-sensitive, and names with no case are ignored. The
            // controller name "rotarySetting" is singular but fills RotarySettings.
            switch (a_svAbout.Name)
            {
                case "serverName": ServerName = new AboutItem(a_svAbout); break;
                case "serverTime": ServerTime = new AboutItem(a_svAbout); break;
                case "productName": ProductName = new AboutItem(a_svAbout); break;
                case "productVersion": ProductVersion = new AboutItem(a_svAbout); break;
                case "unitName": UnitName = new AboutItem(a_svAbout); break;
                case "unitSerialNumber": UnitSerialNumber = new AboutItem(a_svAbout); break;
                case "unitModelNumber": UnitModelNumber = new AboutItem(a_svAbout); break;
                case "unitSalesOrderNumber": UnitSalesOrderNumber = new AboutItem(a_svAbout); break;
                case "hardwareType": HardwareType = new AboutItem(a_svAbout); break;
                case "hardwarePartNumber": HardwarePartNumber = new AboutItem(a_svAbout); break;
                case "hardwareSerialNumber": HardwareSerialNumber = new AboutItem(a_svAbout); break;
                case "rotarySetting": RotarySettings = new AboutItem(a_svAbout); break;
                // Convert.ToBoolean turns a null value into false and parses "true" or "false"
                // text. Any other string throws a FormatException, which leaves the rest of the
                // parse unfinished.
                case "runningBackupApp": IsRunningBackupApp = Convert.ToBoolean(a_svAbout.GetValue()); break;
                case "buildInformation": BuildInformation = new AboutSoftware(a_svAbout); break;
                case "software":
                    foreach (TSmartValue l_sv in a_svAbout.ConstituantSmartValues.Values)
                    {
                        // Entries are keyed by each child's name, which is what
                        // ApplicationSoftware and BootSoftware look up. The indexer overwrites, so
                        // a repeated name keeps the last value.
                        SoftwareItems[l_sv.Name] = new AboutSoftware(l_sv);
                    }
                    break;
                case "operatorDisplays":
                    foreach (TSmartValue l_sv in a_svAbout.ConstituantSmartValues.Values)
                    {
                        // Displays are appended, not replaced. Calling UpdateAboutItem directly
                        // twice with "operatorDisplays", without parseAbout clearing the list
                        // first, leaves each display in the list twice.
                        OperatorDisplays.Add(new AboutOperatorDisplay(l_sv, a_svAbout.InstanceMetadata ?? a_svAbout.Metadata));
                    }
                    break;
            }
        }
    }
}
