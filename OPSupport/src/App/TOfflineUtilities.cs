using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using OPSupport;


namespace OPSupport.App
{
    /// <summary>
    /// This class provides way to manipualte data or points offline.
    /// Will be used by offline configuration and device conversion classes.
    /// </summary>
    public class TOfflineUtilities
    {
        #region INTERNAL METHODS

        /// <summary>
        /// This method will update the given point config file with the given device information.
        /// If config file does not exist, it will create a new one with device information and
        /// programfiles secinfo file for IMC device config information.
        /// </summary>
        /// <param name="a_ptConfigfile">Point config file to be updated.</param>
        /// <param name="a_secInfoFile">SecInfo config file which contains IMC device details.</param>
        /// <param name="a_ptInfo">Tells about which attribute of ptconfig file is to be updated.</param>
        /// <param name="a_device">Device whose config needs to be updated.</param>
        public static void UpdatePtConfigFile(string a_ptConfigfile, string a_secInfoFile, TPtConfigInfo a_ptInfo, IDevice a_device)
        {
            // Any failure here (missing secinfo file, bad XML, IO error) is passed on to the
            // caller, so it can tell that the file was not written.
            try
            {
                // Create new config file if its not there.
                if (!File.Exists(a_ptConfigfile))
                {
                    // A new file already has ControllerInfo plus empty SoftwarePoints and
                    // HardwarePoints.
                    CreateNewPtFile(a_ptConfigfile, a_device);
                }

                XmlDocument srcDoc = new XmlDocument();
                XmlDocument infoSrcDoc = new XmlDocument();
                // With no resolver, external resources referenced by either file are not fetched
                // during Load.
                srcDoc.XmlResolver = null;
                infoSrcDoc.XmlResolver = null;

                srcDoc.Load(a_ptConfigfile);
                infoSrcDoc.Load(a_secInfoFile);

                // AddControllerInfo writes the file through its own document, so srcDoc must be
                // reloaded or the later Save would drop the added node.
                if (srcDoc.SelectSingleNode("//ControllerInfo") == null)
                {
                    AddControllerInfo(a_ptConfigfile, a_device);

                    // some changes has been done in the doc.
                    // recreate the doc. bcoz buffer is stale.
                    srcDoc.Load(a_ptConfigfile);
                }

                XmlNode ptConfigNode = null;
                XmlNode secInfoNode = null;

                // Based on point info enum, select the XmlNode.
                if(a_ptInfo == TPtConfigInfo.HardwarePoints)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//HardwarePoints");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//HardwarePoints");
                }
                else if (a_ptInfo == TPtConfigInfo.DataLogs)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//DataLogs");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//DataLogs");
                }
                else if (a_ptInfo == TPtConfigInfo.DimensionList)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//DimensionList");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//DimensionList");
                }
                else if (a_ptInfo == TPtConfigInfo.SoftwarePoints)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//SoftwarePoints");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//SoftwarePoints");
                }
                else if (a_ptInfo == TPtConfigInfo.ControllerInfo)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//ControllerInfo");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//ControllerInfo");
                }
                else if (a_ptInfo == TPtConfigInfo.IMCDeviceDetails)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//IMCDeviceConfig");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//IMCDeviceConfig");
                }
                else if (a_ptInfo == TPtConfigInfo.TD7DisplaySettings)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//DisplaySettings");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//DisplaySettings");
                }
                else if (a_ptInfo == TPtConfigInfo.TD7HomePageSettings)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//HomePageSettings");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//HomePageSettings");
                }
				else if (a_ptInfo == TPtConfigInfo.Security)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//Security");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//Security");
                }
                else if (a_ptInfo == TPtConfigInfo.CustomReports)
                {
                    ptConfigNode = srcDoc.SelectSingleNode("//CustomReports");
                    secInfoNode = infoSrcDoc.SelectSingleNode("//CustomReports");
                }

                // Remove the specified node in the dest
                if (null != ptConfigNode && null != srcDoc.DocumentElement)
                {
                    // The section must be a direct child of the root. A deeper match makes
                    // RemoveChild throw, and the file is then not saved.
                    srcDoc.DocumentElement.RemoveChild(ptConfigNode);
                }

                // Add a new node to the specified dest xml from the given src xml.
                if (null != secInfoNode && null != srcDoc.DocumentElement)
                {
                    // If the secinfo file lacks the section, the old one stays removed with
                    // nothing in its place. The copy goes at the end of the root, so section order
                    // can change.
                    srcDoc.DocumentElement.AppendChild(srcDoc.ImportNode(secInfoNode, true));
                }

                // Write the doc.
                srcDoc.Save(a_ptConfigfile);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Creates a new file for program config files and initializes it with the
        /// mandatory attributes.
        /// </summary>
        /// <param name="a_ptConfigfile">point config file to be created.</param>
        /// <param name="a_device">Device whose details should be updated into the file.</param>
        internal static void CreateNewPtFile(string a_ptConfigfile, IDevice a_device)
        {
            // File.Create overwrites any existing file at this path.
            FileStream stream = File.Create(a_ptConfigfile);           

            // write a root node.
            byte[] buffer = ConverttoByteArray("<PointsConfiguration>\r\n");
            stream.Write(buffer, 0, buffer.Length);

            /////// Controller info /////////
            // write controller info start node.
            buffer = ConverttoByteArray("<ControllerInfo>\r\n");
            stream.Write(buffer, 0, buffer.Length);

            buffer = ConverttoByteArray("<ControllerType>\r\n");
            stream.Write(buffer, 0, buffer.Length);

            // The text follows the newline after the open tag, so for a UC600 device the element
            // text is "\r\nUC600".
            buffer = ConverttoByteArray(a_device.DeviceType.ToString());
            stream.Write(buffer, 0, buffer.Length);

            buffer = ConverttoByteArray("</ControllerType>\r\n");
            stream.Write(buffer, 0, buffer.Length);

            // write controller info end node.
            buffer = ConverttoByteArray("</ControllerInfo>\r\n");
            stream.Write(buffer, 0, buffer.Length);

            // Only mandatory things to be configured are done now. 
            // SW and HW points are written with an empty tag.
            buffer = ConverttoByteArray("<SoftwarePoints/>\r\n");
            stream.Write(buffer, 0, buffer.Length);

            buffer = ConverttoByteArray("<HardwarePoints/>\r\n");
            stream.Write(buffer, 0, buffer.Length);

            // write a end node to root.
            buffer = ConverttoByteArray("</PointsConfiguration>");
            stream.Write(buffer, 0, buffer.Length);

            stream.Flush();
            stream.Close();
        }

        /// <summary>
        /// Adds Controller Information to a existing config file. Creates a new xml doc 
        /// using <see cref="CreateNewPtFile"/> with just controller information for
        /// the given device. It takes the controller info part from the xml and appends
        /// to the destination file.
        /// </summary>
        /// <param name="a_ptConfigfile">Config file to be updated.</param>
        internal static void AddControllerInfo(string a_ptConfigfile, IDevice a_device)
        {
            // Fixed name in the temp folder: any existing file there is overwritten and then
            // deleted below.
            string ctlTempFile = Path.Combine(Path.GetTempPath(), "ctltemp.xml");
            CreateNewPtFile(ctlTempFile, a_device);


            XmlDocument destDoc = new XmlDocument();
            XmlDocument srcDoc = new XmlDocument();
            destDoc.XmlResolver = null;
            srcDoc.XmlResolver = null;
            destDoc.Load(a_ptConfigfile);
            srcDoc.Load(ctlTempFile);

            // Get the ControllerInfo xmlnode from the src, and append
            // it to the dest.
            XmlNode controllerInfoNode = srcDoc.SelectSingleNode("//ControllerInfo");

            // Append only if the src has controller info node.
            if (null != controllerInfoNode && null != destDoc.DocumentElement)
            {
                // ControllerInfo is appended as the last child of the root.
                destDoc.DocumentElement.AppendChild(destDoc.ImportNode(controllerInfoNode, true));
            }
         
            destDoc.Save(a_ptConfigfile);

            // Delete the file.
            File.Delete(ctlTempFile);
        }

        /// <summary>
        /// Converts the given string value to byte array.
        /// </summary>
        /// <param name="value">String value to be converted.</param>
        /// <returns>converted byte array.</returns>
        public static byte[] ConverttoByteArray(string value)
        {
            // Encoding.UTF8.GetBytes emits no byte order mark, so created files start directly
            // with the root tag.
            return System.Text.Encoding.UTF8.GetBytes(value);
        }
        #endregion 
    }
}
