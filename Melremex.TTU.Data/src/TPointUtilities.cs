/*
 * Static helpers for point and reference uris. They map the nine analog, binary and multistate
 * input, output and variable point types to and from "/xx/" uri segments, turn hardware reference
 * uris into display names such as "BO5 (triac)" and back, and normalise reference uris. They also
 * decide whether a hardware reference may be assigned to an analog input, and supply default value
 * ranges per dimensionality and display unit. GetReferenceName relies on
 * LoadAllowedReferenceExtensions and ValidatePrepareUri, and IsReferenceConfigurable classifies
 * its point uris through GetPointTypeByUri. GetReferenceURI and GetOpenTriacPoints each reload
 * Points.xml from the startup folder on every call and share no parsed data. The state the methods
 * share is the lazily created logger and resource manager, the latter located through
 * GetProgramFolderPath.
 */
namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using System.Xml;

    using Functions.Utilities;

    using OPSupport;

    using TObjectModel;
    using TObjectModel.TObjectMgr;

    #endregion

    /// <summary>
    /// Declared static so that GetPointTypeByUri can be an extension method on string; every member
    /// is static, so all callers share the same logger and resource manager.
    /// </summary>
    public static class TPointUtilities
    {
        #region Static Fields

        #region Private

        /// <summary> Utilities_Logger object to be used for logging throughout this class. </summary>
        private static Utilities_Logger m_log;

        /// <summary> Used to retrieve resource strings </summary>
        private static ResourceManager m_resMgr;

        /// <summary> File containing the list of all known points </summary>
        private const string POINTS_FILE = "\\TGP2 Editor\\Resources\\Points.xml";

        #endregion

        #region Public

        /// <summary>
        /// Indicates whether the operation is in progress
        /// </summary>
        public static bool IsBusy;

        #endregion
        /// <summary>
        /// Separator used to split and rebuild references in GetReferenceName and appended as the
        /// trailing slash by ValidatePrepareUri.
        /// </summary>
        private const string ForwardSlashString = "/";

        #endregion Static Fields

        #region Methods

        #region Static Methods

        #region Public Methods

        /// <summary>
        /// Returns the path of the points file
        /// </summary>
        /// <returns>The path of the points file</returns>
        public static string GetPointFilePath()
        {
            // Appends POINTS_FILE, which starts with a backslash, to the folder of the entry
            // program; for example, a program in C:\App gives C:\App\TGP2
            // Editor\Resources\Points.xml. GetOpenTriacPoints and GetReferenceURI build their path
            // from Utilities_Directory.StartupDirectory instead of calling this.
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + POINTS_FILE;
        }

        /// <summary>
        /// Gets the log lazy initializing.
        /// </summary>
        public static Utilities_Logger Log
        {
            get
            {
                // Creates the logger on first read and reuses it afterwards, so the error paths in
                // this class can write through this property without any setup call.
                return m_log ??
                       (m_log =
                        new Utilities_Logger());
            }
        }

        /// <summary>
        /// Loads the resource manager if needed and returns it
        /// </summary>
        /// <returns>An instance of the ResouceManager class</returns>
        private static ResourceManager ResourceMgr
        {
            get
            {
                // Built on first access from Points_Library resource files in the "I18N Resources"
                // subfolder of GetProgramFolderPath, which is the parent of the folder holding
                // this library, not the working directory. Passing null selects the default
                // ResourceSet type.
                return m_resMgr ??
                    (m_resMgr = ResourceManager.CreateFileBasedResourceManager("Points_Library", GetProgramFolderPath() + "\\I18N Resources", null));
            }
        }

        /// <summary> Gets resource string. </summary>
        /// <param name="a_strCode"> Resource string key. </param>
        /// <returns> A resource string. </returns>
        public static string GetResourceString(string a_strCode)
        {
            // The calling thread's UI culture is read on every call, so threads with different
            // CurrentUICulture values get strings for their own culture, falling back through
            // parent cultures to the neutral resources.
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // ResourceManager.GetString returns null rather than throwing when no culture holds
            // the key, so callers must allow a null result.
            return ResourceMgr.GetString(a_strCode, culture);
        }

        /// <summary>
        /// Returns the point type based on the uri
        /// </summary>
        /// <param name="a_uri">uri for the point</param>
        /// <returns>point type</returns>
        public static TPointType GetPointTypeByUri(this string a_uri)
        {
            // Unknown is returned when none of the nine segments matches, including for an empty
            // string; a null uri throws on the first Contains, since nothing here checks it.
            TPointType type = TPointType.Unknown;

            // Each test needs the segment enclosed by slashes, so "/evox/point/ai/3" gives
            // Analog_Input but "/evox/point/ai", as GetPointUriByType builds it, gives Unknown
            // unless passed through ValidatePrepareUri first. When a uri holds several segments,
            // the first match in this order wins.
            if (a_uri.Contains("/ai/"))
            {
                type = TPointType.Analog_Input;
            }
            else if (a_uri.Contains("/ao/"))
            {
                type = TPointType.Analog_Output;
            }
            else if (a_uri.Contains("/av/"))
            {
                type = TPointType.Analog_Variable;
            }
            else if (a_uri.Contains("/bi/"))
            {
                type = TPointType.Binary_Input;
            }
            else if (a_uri.Contains("/bo/"))
            {
                type = TPointType.Binary_Output;
            }
            else if (a_uri.Contains("/bv/"))
            {
                type = TPointType.Binary_Variable;
            }
            else if (a_uri.Contains("/mi/"))
            {
                type = TPointType.MultiState_Input;
            }
            else if (a_uri.Contains("/mo/"))
            {
                type = TPointType.MultiState_Output;
            }
            else if (a_uri.Contains("/mv/"))
            {
                type = TPointType.MultiState_Variable;
            }
            return type;
        }

        /// <summary>
        /// Returns a list of allowable point references extension to be removed from the references
        /// </summary>
        private static ArrayList LoadAllowedReferenceExtensions()
        {
            // A new list is built on each call. GetReferenceName keeps a four-segment reference
            // whole when its last segment is one of these three names, and cuts any other fourth
            // segment off.
            return new ArrayList { "mode", "minDriveTime", "strokeTime" };
        }
        
        /// <summary>
        /// Validates if the uri has the trailing forward slash
        /// and adds one if it does not and returns it
        /// </summary>
        /// <param name="a_uri">point uri</param>
        /// <returns>returns the valid point uri</returns>
        public static string ValidatePrepareUri(string a_uri)
        {
            // Null is rejected with ArgumentNullException instead of being turned into "/"; an
            // empty string does become "/".
            if (a_uri == null)
            {
                throw new ArgumentNullException("a_uri");
            }

            // At most one slash is added, so "/hardware/ai/2" becomes "/hardware/ai/2/" and a uri
            // already ending in a slash comes back unchanged.
            if (!a_uri.EndsWith(ForwardSlashString))
            {
                a_uri += ForwardSlashString;
            }

            return a_uri;
        }
        
        /// <summary>
        /// Returns the display of the reference, eg: AO1(Relay) etc.
        /// </summary>
        /// <param name="a_reference">reference uri</param>
        /// <returns>the display of the reference termination, eg: AO1(Relay) etc.</returns>
        public static string GetReferenceName(string a_reference)
        {
            // Stays empty for null or empty input, for a reference matching none of the known
            // prefixes, and when an exception is caught below.
            string re = "";
            string reference = a_reference;
            try
            {
                if (!String.IsNullOrEmpty(reference))
                {
                    ArrayList list = LoadAllowedReferenceExtensions();
                    // RemoveEmptyEntries drops the blanks left by the leading and trailing
                    // slashes, so "/hardware/ai/2/analogValue" splits into hardware, ai, 2,
                    // analogValue, and val[2] is the terminal number used by every hardware
                    // branch.
                    string[] val = reference.Split(new[] { TPointUtilities.ForwardSlashString }, System.StringSplitOptions.RemoveEmptyEntries);
                    // Example: "/hardware/ai/2/analogValue" has four parts and analogValue is not
                    // in the list, so it is rebuilt as "/hardware/ai/2/"; "/hardware/bo/5/mode"
                    // keeps its mode segment. Only references of exactly four parts are trimmed.
                    if (val.Length == 4 && !list.Contains(val[3]))
                    {
                        reference = TPointUtilities.ForwardSlashString + string.Join(TPointUtilities.ForwardSlashString, val, 0, 3) + TPointUtilities.ForwardSlashString;
                    }

                    // The trailing slash lets a three-part reference such as "/hardware/ai/2"
                    // match the "/hardware/ai/" tests, and turns "/config/commLoss/status" into
                    // the first form compared below.
                    reference = ValidatePrepareUri(reference);

                    // Prefixes are tested in this order and the first found anywhere in the string
                    // wins. A reference with fewer than three parts, such as "/hardware/ai/",
                    // makes val[2] throw IndexOutOfRangeException, which the catch logs before an
                    // empty string is returned.
                    if (reference.Contains("/hardware/ao/"))
                    {
                        re = "AO" + val[2];
                    }
                    else if (reference.Contains("/hardware/ai/"))
                    {
                        re = "AI" + val[2];
                    }
                    else if (reference.Contains("/hardware/ui/"))
                    {
                        re = "UI" + val[2];
                    }
                    else if (reference.Contains("/hardware/bi/"))
                    {
                        re = "BI" + val[2];
                    }
                    else if (reference.Contains("/hardware/bo/"))
                    {
                        re = "BO" + val[2];
                        // Example: "/hardware/bo/5/" gives "BO5 (triac)" and "/hardware/bo/2/"
                        // gives "BO2 (Relay)"; values of 3 and below, including zero and
                        // negatives, count as relay. A non-numeric terminal leaves "BO" plus that
                        // text, with no suffix.
                        int value = 0;
                        if (int.TryParse(val[2], out value))
                        {
                            if (value <= 3) { re += " (Relay)"; }
                            else { re += " (triac)"; }
                        }
                    }
                    else if (reference.Contains("/hardware/press/"))
                    {
                        re = "P" + val[2];
                    }
                    else if (reference.Contains("/hardware/modTri/"))
                    {
                        re = "ModTriac" + val[2];
                    }
                    else if (reference.Equals("/config/commLoss/status/") || reference.Equals("/config/commLoss/status"))
                    {
                        // Reached only after every hardware prefix fails; the comparison is exact
                        // and case-sensitive, so any extra segment gives no name.
                        re = "Tracer SC Comm Status";
                    }
                }
            }
            catch (Exception e)
            {
                // Failures such as a too-short reference are logged and swallowed, so callers see
                // only an empty string.
                Log.writeLog(string.Format("TPointBase.GetReferenceName: - {0}", e.Message), LogType.ERROR);
            }
            return re;
        }

        /// <summary>
        /// Returns the point uri from the type
        /// </summary>
        /// <param name="a_pointType">point type</param>
        /// <returns>point type uri</returns>
        public static string GetPointUriByType(TPointType a_pointType)
        {
            // Unknown, and any value without a branch below, returns this prefix alone.
            string uri = "/evox/point/";

            if (a_pointType == TPointType.Analog_Input)
            {
                uri += "ai";
            }
            else if (a_pointType == TPointType.Analog_Output)
            {
                uri += "ao";
            }
            else if (a_pointType == TPointType.Analog_Variable)
            {
                uri += "av";
            }
            else if (a_pointType == TPointType.Binary_Input)
            {
                uri += "bi";
            }
            else if (a_pointType == TPointType.Binary_Output)
            {
                uri += "bo";
            }
            else if (a_pointType == TPointType.Binary_Variable)
            {
                uri += "bv";
            }
            else if (a_pointType == TPointType.MultiState_Input)
            {
                uri += "mi";
            }
            else if (a_pointType == TPointType.MultiState_Output)
            {
                uri += "mo";
            }
            else if (a_pointType == TPointType.MultiState_Variable)
            {
                uri += "mv";
            }
            
            // The result has no trailing slash, for example "/evox/point/bo" for Binary_Output;
            // GetPointTypeByUri recognises it only after ValidatePrepareUri adds one.
            return uri;
        }

        /// <summary>
        /// Gets a List of triac Points from the Points.xml file
        /// </summary>
        /// <param name="exception">out: exception if any</param>
        /// <returns></returns>
        public static Dictionary<int, string> GetOpenTriacPoints(out Exception exception)
        {
            // Cleared first, so a null exception after the call means success, while a failed call
            // still returns whatever dictionary was built.
            exception = null;
            // Points.xml is read afresh from under Utilities_Directory.StartupDirectory on every
            // call; nothing is cached between calls.
            string path = Utilities_Directory.StartupDirectory + POINTS_FILE;

            // Key 0 is taken by the "None" entry, so a termination reference that parses to 0
            // collides with it in Add.
            var pointList = new Dictionary<int, string> { { 0, "None" } };

            try
            {
                var doc = new XmlDocument();
                // With no resolver, DTDs and external entities named in the file are not fetched
                // while loading.
                doc.XmlResolver = null;
                doc.Load(path);

                XmlElement root = doc.DocumentElement;
                if (root != null)
                {
                    // GetElementsByTagName searches all descendants, so References elements at any
                    // depth are visited, in document order.
                    XmlNodeList referenceNodeList = root.GetElementsByTagName("References");
                    foreach (XmlElement termRefNode in referenceNodeList)
                    {
                        if (termRefNode.GetElementsByTagName("terminationName").Count > 0)
                        {
                            // Only the first terminationName inside each References element is
                            // considered.
                            string terminationName = termRefNode.GetElementsByTagName("terminationName").Item(0).InnerXml;
                            int mod = 0;
                            // Example: terminationName "BO5 (triac)" with terminationReference
                            // "/hardware/bo/5/" strips to "5" and adds key 5. Names without the
                            // "(triac)" marker, and references that do not reduce to an integer,
                            // are skipped; a References element with a name but no
                            // terminationReference makes Item(0) null and throws.
                            if (terminationName.Contains("(triac)") && int.TryParse(termRefNode.GetElementsByTagName("terminationReference").Item(0).InnerXml.Replace("/hardware/bo/", "").Replace("/", ""), out mod))
                            {
                                // Add throws ArgumentException on a repeated number; the catch
                                // then ends the scan, so later entries are lost while earlier ones
                                // are still returned.
                                pointList.Add(mod, terminationName);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Load, parse and lookup errors are handed back rather than thrown or logged,
                // leaving reporting to the caller.
                exception = exp;
            }
            
            return pointList;
        }
        /// <summary>
        /// Returns the reference uri from the termination name
        /// </summary>
        /// <param name="a_refName">reference termination name</param>
        /// <returns>reference uri</returns>
        public static string GetReferenceURI(string a_refName)
        {
            // Stays empty for "None", for a name absent from Points.xml, and after any logged
            // error.
            string refUri = "";
            // XM names bypass the file. Example: "XM30.3.UIO7" splits into XM30, 3 and UIO7 and
            // yields "/imc/devices/3/7/". Such a name needs at least three dot-separated parts,
            // because fewer throw IndexOutOfRangeException here, outside the try. A null name
            // throws on StartsWith.
            if (a_refName.StartsWith("XM"))
            {
                string[] arr = a_refName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                refUri = "/imc/devices/" + arr[1] + "/" + arr[2].Replace("UIO", "") + "/";
                return refUri;
            }
            else if (a_refName == "BI4")
            {
                // BI4 and BI5 are looked up under the AO1 and AO2 entries, so they resolve to
                // those terminals' references.
                a_refName = "AO1";
            }
            else if (a_refName == "BI5")
            {
                a_refName = "AO2";
            }

            string path = Utilities_Directory.StartupDirectory + POINTS_FILE;
            // Suffix stripping runs after the XM and alias checks, so "AI2.analogValue" is looked
            // up as "AI2", while "BI4.analogValue" is looked up as "BI4" and not aliased to AO1.
            a_refName = a_refName.Replace(".analogValue", string.Empty).Replace(".binaryValue", string.Empty);
            //return if the reference name is None
            if (a_refName == "None")
            {
                return refUri;
            }
            try
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);

                XmlElement root = doc.DocumentElement;
                if (root != null)
                {
                    XmlNodeList referenceNodeList = root.GetElementsByTagName("References");
                    // The first References element whose first terminationName equals the name
                    // exactly, case included, supplies the result; later matches are ignored.
                    foreach (XmlElement termRefNode in referenceNodeList)
                    {
                        if (termRefNode.GetElementsByTagName("terminationName").Count > 0 &&
                            termRefNode.GetElementsByTagName("terminationName").Item(0).InnerXml == a_refName)
                        {
                            // Returns the stored terminationReference text with no slash
                            // normalisation; a match lacking that element throws, and the error is
                            // logged before an empty string is returned.
                            return termRefNode.GetElementsByTagName("terminationReference").Item(0).InnerXml;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.writeLog(string.Format("TPointBase.GetReferenceName: - {0}", e.Message), LogType.ERROR);
            }
            return refUri;
        }
        /// <summary>
        /// Decides whether a hardware reference may be offered to a point, given the references
        /// already assigned on the parent device. Conflicts are checked only for the termination
        /// types listed below and only for Analog_Input points; every other combination returns
        /// true.
        /// </summary>
        public static bool IsReferenceConfigurable(string a_refUri, string a_pointUri, Melremex.TTU.Data.IPointDevice a_parentDevice)
        {
            string refTermination = THwIOTypes.GetHwTerminationType(a_refUri, a_parentDevice);
            TPointType ptype = TPointUtilities.GetPointTypeByUri(a_pointUri);
            // Starts true and is only ever set to false, so one conflicting entry decides the
            // result; the loop does not stop early and later entries cannot restore it.
            bool isSelectable = true;
            if (refTermination == "XM" || refTermination == "AI"
                || refTermination == "UI" || refTermination == "UIO"
                || refTermination == "AO" || refTermination == "XM70"
                || refTermination == "UC600UI" || refTermination == "XM70"
                || refTermination == "UC600UIO" || refTermination == "PRESS")
            {

                // Keys are compared with point uris and values with reference uris below, so each
                // entry pairs a point with the reference assigned to it.
                Dictionary<string, string> usedPoints = a_parentDevice.Points.UsedHwPtList;
                if (ptype == TPointType.Analog_Input) //Analogs
                {
                    // if reference is already configured to another analog
                    foreach (KeyValuePair<string, string> vuPoint in usedPoints)
                    {
                        if (vuPoint.Value == a_refUri)
                        {
                            // Another point holding the same reference blocks it, unless that
                            // point is a MultiState_Input, which may share the reference with this
                            // analog input.
                            if (vuPoint.Key != a_pointUri)
                            {
                                if (TPointUtilities.GetPointTypeByUri(vuPoint.Key) != TPointType.MultiState_Input)
                                {
                                    isSelectable = false; //Disable the reference
                                }
                            }
                            else // analog input point !! - CANNOT use for the analogValue and mode of the same ref
                            {
                                // Reached when this same point already holds the reference: a
                                // reference containing rawValue or mode is disabled, and any other
                                // stays selectable.
                                if (a_refUri != null)
                                {
                                    if (a_refUri.Contains("rawValue") || a_refUri.Contains("mode"))
                                    {
                                        isSelectable = false; //Disable the reference
                                    }
                                }
                            }
                        }
                        //If UI used for Analog - Disable Binary
                        if (refTermination == "UI" || refTermination == "UIO")
                        {
                            // Example: for "/hardware/ui/3/analogValue", another point holding
                            // "/hardware/ui/3/binaryValue" blocks the analog reading; the Key test
                            // excludes the current point's own assignment.
                            if (a_refUri.Contains("analogValue"))
                            {
                                string binaryUri = a_refUri.Replace("analogValue", "binaryValue");
                                if (vuPoint.Value == binaryUri && vuPoint.Key != a_pointUri)
                                {
                                    isSelectable = false; //Disable the reference
                                }
                            }
                        }
                        //If UI used for Binary - Disable Analog
                        if (refTermination == "UI" || refTermination == "UIO")
                        {
                            // Mirror of the check above for a binaryValue reference: it is blocked
                            // when another point holds the analogValue sibling on the same
                            // terminal.
                            if (a_refUri.Contains("binaryValue"))
                            {
                                string analogUri = a_refUri.Replace("binaryValue", "analogValue");
                                if (vuPoint.Value == analogUri && vuPoint.Key != a_pointUri)
                                {
                                    isSelectable = false; //Disable the reference
                                }
                            }
                        }
                    }
                }
            }
            return isSelectable;
        }

        /// <summary>
        /// Determines if the TPointType is an Analog type
        /// </summary>
        /// <param name="a_type">point type</param>
        /// <returns>true if it is an analog type, otherwise false</returns>
        public static bool isAnalogType(TPointType a_type)
        {
            // Unknown and every non-analog type give false.
            return (a_type == TPointType.Analog_Input
                 || a_type == TPointType.Analog_Output
                 || a_type == TPointType.Analog_Variable);
        }

        /// <summary>
        /// Determines if the TPointType is a Binary type
        /// </summary>
        /// <param name="a_type">point type</param>
        /// <returns>true if it is a binary type, otherwise false</returns>
        public static bool isBinaryType(TPointType a_type)
        {
            return (a_type == TPointType.Binary_Input
                 || a_type == TPointType.Binary_Output
                 || a_type == TPointType.Binary_Variable);
        }

        /// <summary>
        /// Determines if the TPointType is an MultiState type
        /// </summary>
        /// <param name="a_type">point type</param>
        /// <returns>true if it is a multistate type, otherwise false</returns>
        public static bool isMultiStateType(TPointType a_type)
        {
            return (a_type == TPointType.MultiState_Input
                 || a_type == TPointType.MultiState_Output
                 || a_type == TPointType.MultiState_Variable);
        }

        /// <summary>
        /// Determines if the TPointType is an Input type
        /// </summary>
        /// <param name="a_type">point type</param>
        /// <returns>true if it is an Input type, otherwise false</returns>
        public static bool isInputType(TPointType a_type)
        {
            // Variable types are neither input nor output, so isInputType, isOutputType and
            // isVariableType split the nine types named here without overlap, and all three return
            // false for Unknown.
            return (a_type == TPointType.Analog_Input
                 || a_type == TPointType.Binary_Input
                 || a_type == TPointType.MultiState_Input);
        }

        /// <summary>
        /// Determines if the TPointType is an Output type
        /// </summary>
        /// <param name="a_type">point type</param>
        /// <returns>true if it is an output type, otherwise false</returns>
        public static bool isOutputType(TPointType a_type)
        {
            return (a_type == TPointType.Analog_Output
                 || a_type == TPointType.Binary_Output
                 || a_type == TPointType.MultiState_Output);
        }

        /// <summary>
        /// Determines if a SmartValue contains a valid value
        /// </summary>
        /// <param name="a_SmartValue">SmartValue</param>
        /// <returns>true if the SmartValue is valid, otherwise false</returns>
        public static bool IsValidSmartValue(TSmartValue a_SmartValue)
        {
            // The null test runs first, so the type check and the Error read never see null; a
            // TSmartError is rejected even when its Error is null.
            return a_SmartValue != null
                && !(a_SmartValue is TSmartError)
                && a_SmartValue.Error == null;
        }

        /// <summary>
        /// Determines if the TPointType is a Variable type
        /// </summary>
        /// <param name="a_type">point type</param>
        /// <returns>true if it is a Variable type, otherwise false</returns>
        public static bool isVariableType(TPointType a_type)
        {
            return (a_type == TPointType.Analog_Variable ||
                    a_type == TPointType.Binary_Variable ||
                    a_type == TPointType.MultiState_Variable);
        }
        /// <summary>
        /// Gets the program folder path and not the binary path
        /// </summary>
        /// <returns></returns>
        public static string GetProgramFolderPath()
        {
            // Goes two folders up from this assembly, for example "C:\App\bin\x.dll" gives
            // "C:\App". A path with fewer separators makes Substring throw.
            string location = Assembly.GetExecutingAssembly().Location;
            int pos = location.LastIndexOf(Path.DirectorySeparatorChar);
            string binaryFolderPath = location.Substring(0, pos);
            pos = binaryFolderPath.LastIndexOf(Path.DirectorySeparatorChar);
            // No trailing separator is left, which is why ResourceMgr starts its subfolder name
            // with a backslash.
            return binaryFolderPath.Substring(0, pos);
        }

        /// <summary>
        /// Returns the actual uri from the reference uri
        /// </summary>
        /// <param name="a_referenceUri">reference point uri</param>
        /// <returns>actual uri of the referene</returns>
        public static string GetActualRefUri(string a_referenceUri)
        {
            // Null and empty input are returned unchanged.
            if (string.IsNullOrEmpty(a_referenceUri)) { return a_referenceUri; }
            string actualRefUri;
            // Only the first keyword found in this order is removed, although Replace removes
            // every occurrence of it; for example, "/hardware/ai/2/analogValue" becomes
            // "/hardware/ai/2/". minDriveTime and strokeTime are checked before mode, and rawValue
            // last.
            if (a_referenceUri.Contains("analogValue"))
            {
                actualRefUri = a_referenceUri.Replace("analogValue", "");
            }
            else if (a_referenceUri.Contains("binaryValue"))
            {
                actualRefUri = a_referenceUri.Replace("binaryValue", "");
            }
            else if (a_referenceUri.Contains("minDriveTime"))
            {
                actualRefUri = a_referenceUri.Replace("minDriveTime", "");
            }
            else if (a_referenceUri.Contains("strokeTime"))
            {
                actualRefUri = a_referenceUri.Replace("strokeTime", "");
            }
            else if (a_referenceUri.Contains("mode"))
            {
                actualRefUri = a_referenceUri.Replace("mode", "");
            }
            else if (a_referenceUri.Contains("rawValue"))
            {
                actualRefUri = a_referenceUri.Replace("rawValue", "");
            }
            else
            {
                actualRefUri = a_referenceUri;
            }
            // The test matches "/evox" anywhere in the string, so a uri with /evox in a later
            // segment is not prefixed. Continuing the example, the result is
            // "/evox/hardware/ai/2/".
            if (!actualRefUri.Contains("/evox"))
            {
                actualRefUri = "/evox" + actualRefUri;
            }
            // Removing a middle keyword leaves a double slash, e.g. "/evox/hardware/bo/5/mode/"
            // becomes "/evox/hardware/bo/5//" and is collapsed to "/evox/hardware/bo/5/". Replace
            // makes a single pass, so three slashes in a row become two.
            if (actualRefUri.Contains("//"))
            {
                actualRefUri = actualRefUri.Replace("//", "/");
            }
            return actualRefUri;
        }
        /// <summary>
        /// updates the minimum and maximum values for the given dimension type.
        /// applies when a user is overriding to custom dimension type
        /// </summary>
        /// <param name="a_selDimension">dimension type</param>
        /// <param name="a_minValue">minimum value</param>
        /// <param name="a_maxValue">maximum value</param>
        public static void GetMinMaxDefaultValues(Dimensionality a_selDimension, ref double a_minValue, ref double a_maxValue)
        {
            // The display unit is fetched before the switch, even for dimensions whose ranges
            // ignore it, and is compared exactly, case included.
            string localDisplayUnit = Melremex.TTU.Helper.TUnitsHelper.GetDisplayUnit(a_selDimension);
            // The values passed in act as the fallback: temperature, deltaTemperature,
            // thermalRate, temperatureSlope and powerPerArea have no final else, so an
            // unrecognised display unit leaves both ref values as the caller set them. Every other
            // case assigns both values.
            switch (a_selDimension)
            {
                case Dimensionality.units:
                    a_minValue = -1000;
                    a_maxValue = 1000;
                    break;
                case Dimensionality.temperature:
                    // Example: temperature with display unit "melremex:Unit/degF_v1/" sets -58 and
                    // 482, and with degC it sets -50 and 250.
                    if (localDisplayUnit.Equals("melremex:Unit/degC_v1/"))
                    {
                        a_minValue = -50;
                        a_maxValue = 250;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/degF_v1/"))
                    {
                        a_minValue = -58;
                        a_maxValue = 482;
                    }
                    break;
                case Dimensionality.deltaTemperature:
                    if (localDisplayUnit.Equals("melremex:Unit/dDegC_v1/"))
                    {
                        a_minValue = 0;
                        a_maxValue = 10;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/dDegF_v1/"))
                    {
                        a_minValue = 0;
                        a_maxValue = 18;
                    }
                    break;
                case Dimensionality.thermalRate:
                    if (localDisplayUnit.Equals("melremex:Unit/minPerDegC_v1/"))
                    {
                        a_minValue = -180;
                        a_maxValue = 180;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/minPerDegF_v1/"))
                    {
                        a_minValue = -100;
                        a_maxValue = 100;
                    }
                    break;
                case Dimensionality.temperatureSlope:
                    if (localDisplayUnit.Equals("melremex:Unit/degCPerMin_v1/"))
                    {
                        a_minValue = -100;
                        a_maxValue = 100;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/degFPerMin_v1/"))
                    {
                        a_minValue = -180;
                        a_maxValue = 180;
                    }
                    break;
                case Dimensionality.pressure:
                    // This case and the similar ones below check the first unit, then the second,
                    // and give a default range for any other display unit.
                    if (localDisplayUnit.Equals("melremex:Unit/pa_v1/"))
                    {
                        a_minValue = -2500;
                        a_maxValue = 2500;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/inH2O_v1/"))
                    {
                        a_minValue = -10.047;
                        a_maxValue = 10.047;
                    }
                    else
                    {
                        a_minValue = -10;
                        a_maxValue = 10;
                    }
                    break;
                case Dimensionality.staticPressure:
                    if (localDisplayUnit.Equals("melremex:Unit/kPa_v1/"))
                    {
                        a_minValue = -3500;
                        a_maxValue = 3500;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/psi_v1/"))
                    {
                        a_minValue = -500.63;
                        a_maxValue = 500.63;
                    }
                    else
                    {
                        a_minValue = -500;
                        a_maxValue = 500;
                    }
                    break;
                case Dimensionality.volFlowRate:
                    if (localDisplayUnit.Equals("melremex:Unit/literPerSec_v1/"))
                    {
                        a_minValue = -600;
                        a_maxValue = 12000;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/ft3PerMin_v1/"))
                    {
                        a_minValue = -1271.328;
                        a_maxValue = 25426.56;
                    }
                    else
                    {
                        a_minValue = -1250;
                        a_maxValue = 25000;
                    }
                    break;
                case Dimensionality.volFlowRateMin:
                    if (localDisplayUnit.Equals("melremex:Unit/literPerSec_v1/"))
                    {
                        a_minValue = -50;
                        a_maxValue = 1000;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/gpm_v1/"))
                    {
                        a_minValue = -792.5;
                        a_maxValue = 15850 ;
                    }
                    else
                    {
                        a_minValue = -800;
                        a_maxValue = 16000;
                    }
                    break;
                case Dimensionality.enthalpy:
                    if (localDisplayUnit.Equals("melremex:Unit/kJPerKgDryAir_v1/"))
                    {
                        a_minValue = -230;
                        a_maxValue = 230;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/btuPerLbDryAir_v1/"))
                    {
                        a_minValue = -98.967;
                        a_maxValue = 98.967;
                    }
                    else
                    {
                        a_minValue = -100;
                        a_maxValue = 100;
                    }
                    break;
                case Dimensionality.mass:
                    // The mass minimum is 0 for every display unit; only the maximum depends on
                    // the unit.
                    a_minValue = 0;
                    if (localDisplayUnit.Equals("melremex:Unit/kg_v1/"))
                    {
                        a_maxValue = 1000000;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/lbm_v1/"))
                    {
                        a_maxValue = 2204620;
                    }
                    else
                    {
                        a_maxValue = 2200000;
                    }
                    break;
                case Dimensionality.absoluteVolume:
                    a_minValue = -50000;
                    a_maxValue = 1000000;
                    break;
                case Dimensionality.power:
                    if (localDisplayUnit.Equals("melremex:Unit/kW_v1/"))
                    {
                        a_minValue = -5000;
                        a_maxValue = 100000;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/tonRefrigeration_v1/"))
                    {
                        a_minValue = -1421.7257;
                        a_maxValue = 28434.514;
                    }
                    else
                    {
                        a_minValue = -1420;
                        a_maxValue = 28400;
                    }
                    break;
                case Dimensionality.powerPerArea:
                    if (localDisplayUnit.Equals("melremex:Unit/kW_v1/"))
                    {
                        a_minValue = -1.5;
                        a_maxValue = 30;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/btuPerHr_v1/"))
                    {
                        a_minValue = -5122.77;
                        a_maxValue = 102455.4;
                    }
                    break;
                case Dimensionality.energy:
                    a_minValue = -50000;
                    a_maxValue = 1000000;
                    break;
                case Dimensionality.energyKwh:
                    if (localDisplayUnit.Equals("melremex:Unit/kWh_v1/"))
                    {
                        a_minValue = -5000;
                        a_maxValue = 100000;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/tonRefrigerationHr_v1/"))
                    {
                        a_minValue = -1421.7257;
                        a_maxValue = 28434.514;
                    }
                    else
                    {
                        a_minValue = -1420;
                        a_maxValue = 28400;
                    }
                    break;
                case Dimensionality.energyPerArea:
                    if (localDisplayUnit.Equals("melremex:Unit/kWh_v1/"))
                    {
                        a_minValue = -1.5;
                        a_maxValue = 30;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/btu_v1/"))
                    {
                        a_minValue = -5122.77;
                        a_maxValue = 102455.4;
                    }
                    else
                    {
                        a_minValue = -5000;
                        a_maxValue = 100000;
                    }
                    break;
                case Dimensionality.cost:
                    a_minValue = -5000;
                    a_maxValue = 100000;
                    break;
                case Dimensionality.heatIndex:
                    a_minValue = -5000;
                    a_maxValue = 100000;
                    break;
                case Dimensionality.activePower:
                    a_minValue = 0;
                    a_maxValue = 1000000;
                    break;
                case Dimensionality.reactivePower:
                    a_minValue = -1000;
                    a_maxValue = 1000;
                    break;
                case Dimensionality.apparentPower:
                    if (localDisplayUnit.Equals("melremex:Unit/pa_v1/"))
                    {
                        a_minValue = -1250;
                        a_maxValue = 1250;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/inH2O_v1/"))
                    {
                        a_minValue = -5.024;
                        a_maxValue = 5.024;
                    }
                    else
                    {
                        a_minValue = -5;
                        a_maxValue = 5;
                    }
                    break;
                case Dimensionality.fieldMagnetics:
                    if (localDisplayUnit.Equals("melremex:Unit/pa_v1/"))
                    {
                        a_minValue = -250;
                        a_maxValue = 250;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/inH2O_v1/"))
                    {
                        a_minValue = -1.0047;
                        a_maxValue = 1.0047;
                    }
                    else
                    {
                        a_minValue = -1;
                        a_maxValue = 1;
                    }
                    break;
                case Dimensionality.area:
                    if (localDisplayUnit.Equals("melremex:Unit/meter2_v1/"))
                    {
                        a_minValue = 0;
                        a_maxValue = 100;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/ft2_v1/"))
                    {
                        a_minValue = 0;
                        a_maxValue = 1076.391;
                    }
                    else
                    {
                        a_minValue = 0;
                        a_maxValue = 1000;
                    }
                    break;
                case Dimensionality.accelation:
                    if (localDisplayUnit.Equals("melremex:Unit/meterPerSec2_v1/"))
                    {
                        a_minValue = -100;
                        a_maxValue = 100;
                    }
                    else if (localDisplayUnit.Equals("melremex:Unit/ftPerSec2_v1/"))
                    {
                        a_minValue = -328.0853;
                        a_maxValue = 328.0853;
                    }
                    else
                    {
                        a_minValue = -328;
                        a_maxValue = 328;
                    }
                    break;
                case Dimensionality.pa: //pressure & staticPressure are handled in their dimensionalities
                    a_minValue = -150;
                    a_maxValue = 150;
                    break;
                case Dimensionality.powerFactor:
                    a_minValue = -10;
                    a_maxValue = 3000;
                    break;
                // Dimensions without a case of their own get -1000 to 1000, the same range as
                // units.
                default:
                    a_minValue = -1000;
                    a_maxValue = 1000;
                    break;
            }
        }
        public static bool ValidateReference(IWin32Window a_owner, IPointDevice a_device, ref DialogResult a_result, String a_reference, TReferenceType a_type)
        {
            throw new NotSupportedException("BWO Removed - ValidateReference");
        }

        /// <summary>
        /// Min and Max values of the wireless sensors.
        /// If the values are changed, the min and max values in the 
        /// hmi also must change (resources\ttu_hmi_en_640_480_rng.xml)
        /// </summary>
        /// <param name="a_selDimension"></param>
        /// <param name="m_referenceUri"></param>
        /// <param name="a_minValue"></param>
        /// <param name="a_maxValue"></param>
        public static void GetWirelessSensorMinMaxValues(Dimensionality a_selDimension, string m_referenceUri, ref double a_minValue, ref double a_maxValue)
        {
            // Only temperature and deltaTemperature are adjusted; for any other dimension both ref
            // values come back exactly as passed in.
            string localDisplayUnit = Melremex.TTU.Helper.TUnitsHelper.GetDisplayUnit(a_selDimension);
            //setting min.max for wireless temperature and humidity sensors
            if (a_selDimension == Dimensionality.temperature || a_selDimension == Dimensionality.deltaTemperature)
            {
                // Matching is exact and includes the trailing slash, so "/wci/spaceTemp" without
                // it falls to default and changes nothing.
                switch (m_referenceUri)
                {
                    case "/wci/spaceTemp/":
                        {
                            // Absolute and delta Celsius units both select the Celsius range, so a
                            // deltaTemperature reading on /wci/spaceTemp/ also gets -25 to 100. A
                            // display unit that is neither Celsius nor Fahrenheit leaves the
                            // values untouched.
                            if (localDisplayUnit.Equals("melremex:Unit/degC_v1/") || localDisplayUnit.Equals("melremex:Unit/dDegC_v1/"))
                            {
                                a_minValue = -25;
                                a_maxValue = 100;
                            }
                            else if (localDisplayUnit.Equals("melremex:Unit/degF_v1/") || localDisplayUnit.Equals("melremex:Unit/dDegF_v1/"))
                            {
                                a_minValue = -13;
                                a_maxValue = 212;
                            }
                            return;
                        }
                    // Cooling and heating setpoints share one range, 40 to 95 for Fahrenheit units
                    // and 4.4444444 to 35 for Celsius units.
                    case "/wci/coolSetpt/":
                    case "/wci/heatSetpt/":
                        {
                            if (localDisplayUnit.Equals("melremex:Unit/degC_v1/") || localDisplayUnit.Equals("melremex:Unit/dDegC_v1/"))
                            {
                                a_minValue = 4.4444444;
                                a_maxValue = 35;

                            }
                            else if (localDisplayUnit.Equals("melremex:Unit/degF_v1/") || localDisplayUnit.Equals("melremex:Unit/dDegF_v1/"))
                            {
                                a_minValue = 40;
                                a_maxValue = 95;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion Public Methods

        #endregion Static Methods

        #endregion Methods
    }
}
