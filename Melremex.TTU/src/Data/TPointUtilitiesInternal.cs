/*
 * Static helpers for point data. They provide a single AppDataLog shared by the datalogging
 * process, the device's point configuration object and the path of a Points.xml resource beside
 * the entry assembly. They also map a point type to its smart value contract and to its
 * "/evox/point/" URI, and check whether a smart value is valid.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Functions.Utilities;
using OPSupport;
using OPSupport.App;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    internal static class TPointUtilitiesInternal
    {
        // Only 1 instance of this can exists in the complete datalogging process.
        private static AppDataLog m_appdatalog;

        /// <summary>
        /// The first device passed creates the shared instance; later calls ignore a_device and
        /// return that same instance, even for another device.
        /// </summary>
        public static AppDataLog GetAppDataLogInstance(TTUFramework.TDevice a_device)
        {
            if (m_appdatalog == null)
            {
                m_appdatalog = new AppDataLog(a_device);
                return m_appdatalog;
            }

            return m_appdatalog;
        }

        #region Methods


        internal static IAppPointConfig GetAppConfigInstance(IDevice a_device)
        {
            return a_device.GetAppConfigInstance(false);
        }

        public static string GetPointFilePath()
        {
            // Result is <entry assembly folder>\TGP2 Editor\Resources\Points.xml; the file is not
            // checked for existence here.
            return Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + @"\TGP2 Editor\Resources\Points.xml";
        }


        // Name not appropriate.
        internal static TObjectModel.TObjectMgr.TSmartValue CreatePointSVByContract(TPointType a_pointType)
        {
            TObjectModel.TObjectMgr.TSmartValue point = null;

            // None, All and any other unlisted type match no case and return null, so callers must
            // handle a null smart value.
            switch (a_pointType)
            {
                case TPointType.AI:
                    point = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:analogInput_v2");
                    break;
                case TPointType.AO:
                    point = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:analogOutput_v2");
                    break;
                case TPointType.AV:
                    point = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:analogValue_v2");
                    break;
                case TPointType.BI:
                    point = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:binaryInput_v2");
                    break;
                case TPointType.BO:
                    point = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:binaryOutput_v2");
                    break;
                case TPointType.BV:
                    point = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:binaryValue_v2");
                    break;
                case TPointType.MI:
                    point = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:multiStateInput_v1");
                    break;
                case TPointType.MO:
                    point = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:multiStateOutput_v2");
                    break;
                case TPointType.MV:
                    point = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:multiStateValue_v2");
                    break;
            }

            return point;
        }


        internal static string GetPointUriByType(TPointType a_pointType)
        {
            // Returns "/evox/point/" plus the two-letter code with no trailing slash, e.g. AI
            // gives "/evox/point/ai", and an unlisted type returns "/evox/point/" alone.
            // GetPointURIByEnumType adds a trailing slash, so the two methods are not
            // interchangeable.
            string pointURI = "/evox/point/";
            if (a_pointType == TPointType.AI)
            {
                pointURI += "ai";
            }

            else if (a_pointType == TPointType.AO)
            {
                pointURI += "ao";
            }

            else if (a_pointType == TPointType.AV)
            {
                pointURI += "av";
            }

            else if (a_pointType == TPointType.BI)
            {
                pointURI += "bi";
            }

            else if (a_pointType == TPointType.BO)
            {
                pointURI += "bo";
            }

            else if (a_pointType == TPointType.BV)
            {
                pointURI += "bv";
            }

            else if (a_pointType == TPointType.MI)
            {
                pointURI += "mi";
            }

            else if (a_pointType == TPointType.MO)
            {
                pointURI += "mo";
            }

            else if (a_pointType == TPointType.MV)
            {
                pointURI += "mv";
            }

            return pointURI;
        }

        /// <summary>
        /// Maps a point class, rather than an enum value, to the same slash-less URIs as the
        /// TPointType overload.
        /// </summary>
        internal static string GetPointUriByType(System.Type a_pointType)
        {
            string pointURI = "/evox/point/";
            // Types are compared for exact equality, so a subclass of a listed point class matches
            // nothing and gets "/evox/point/".
            if (a_pointType == typeof(TAnalogInputPoint))
            {
                pointURI += "ai";
            }

            else if (a_pointType == typeof(TAnalogOutputPoint))
            {
                pointURI += "ao";
            }

            else if (a_pointType == typeof(TAnalogVariablePoint))
            {
                pointURI += "av";
            }

            else if (a_pointType == typeof(TBinaryInputPoint))
            {
                pointURI += "bi";
            }

            else if (a_pointType == typeof (TBinaryOutputPoint))
            {
                pointURI += "bo";
            }

            else if (a_pointType == typeof (TBinaryVariablePoint))
            {
                pointURI += "bv";
            }

            else if (a_pointType == typeof (TMultistateInputPoint))
            {
                pointURI += "mi";
            }

            else if (a_pointType == typeof (TMultistateOutputPoint))
            {
                pointURI += "mo";
            }

            else if (a_pointType == typeof (TMultistateVariablePoint))
            {
                pointURI += "mv";
            }

            return pointURI;
        }

        public static string GetPointURIByEnumType(TPointType a_pointType)
        {
            // The result always ends with a slash, e.g. AI gives "/evox/point/ai/". An unlisted
            // type leaves the code empty and yields "/evox/point//".
            string pointURI = string.Empty;

            if (a_pointType == TPointType.AI)
            {
                pointURI = "ai";
            }

            if (a_pointType == TPointType.AO)
            {
                pointURI = "ao";
            }

            if (a_pointType == TPointType.AV)
            {
                pointURI = "av";
            }

            if (a_pointType == TPointType.BI)
            {
                pointURI = "bi";
            }

            if (a_pointType == TPointType.BO)
            {
                pointURI = "bo";
            }

            if (a_pointType == TPointType.BV)
            {
                pointURI = "bv";
            }

            if (a_pointType == TPointType.MI)
            {
                pointURI = "mi";
            }

            if (a_pointType == TPointType.MO)
            {
                pointURI = "mo";
            }

            if (a_pointType == TPointType.MV)
            {
                pointURI = "mv";
            }

            return string.Format("/evox/point/{0}/", pointURI);

        }

        #endregion

        /// <summary>
        /// Validate TSmartValue object against the parameters defined in OPApp Specs
        /// </summary>
        /// <param name="a_SmartValue">ObjectValue representing OPApp speced object</param>
        /// <returns>True if valid, False if invalid</returns>
        public static bool IsValidSmartValue(TSmartValue a_SmartValue)
        {
            // The logging and trend classes in this namespace write this same null, TSmartError
            // and Error test inline.
            return (a_SmartValue != null) && !(a_SmartValue is TSmartError) && (a_SmartValue.Error == null);
        }

    }
}
