using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using OPSupport.App;
using Melremex.TTU.TTUFramework.Interface;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Represents the expansion modules (point interlocks) for a device
    /// </summary>
    public class TExpansionModules : IExpansionModules
    {
        #region Fields
        private IPointDevice m_pointDevice;
        private IIMCStatus m_imcStatus;
        #endregion

        #region Constructors
        public TExpansionModules(IPointDevice a_pointDevice)
        {
            m_pointDevice = a_pointDevice;
        }
        #endregion

        #region Implemented members of IExpansionModules
        /// <summary>
        /// Gets all IMC point (Hardware point) references.
        /// Reference URIs sor connection which is not an IMC
        /// or IMC device does not exist.
        /// </summary>
        /// <returns>Collection of point references</returns>
        public System.Collections.Generic.ICollection<IPointReference> IMCReferences
        {
            get
            {
                IList<IPointReference> pointCollection = new List<IPointReference>();
                // Keys are URIs split on '/', with the fourth segment used as the device number,
                // so each key needs at least four non-empty segments.
                Dictionary<string, XMDeviceTypes> imcCollection = m_pointDevice.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList;

                foreach (string imc in imcCollection.Keys)
                {
                    string[] arr = imc.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                    if (imcCollection[imc] == XMDeviceTypes.Xm30 || imcCollection[imc] == XMDeviceTypes.Xm32)
                    {
                        // XM30 and XM32 expose variables 1 to 4; XM70 exposes 1 to 19. Other types
                        // add no references.
                        for (int i = 1; i <= 4; i++)
                        {
                            IPointReference pr = new TPointReference("/imc/devices/" + arr[3] + "/" + i.ToString() + "/", m_pointDevice);
                            pointCollection.Add(pr);
                        }
                    }
                    else if (imcCollection[imc] == XMDeviceTypes.Xm70)
                    {
                        for (int i = 1; i <= 19; i++)
                        {
                            IPointReference pr = new TPointReference("/imc/devices/" + arr[3] + "/" + i.ToString() + "/", m_pointDevice);
                            pointCollection.Add(pr);
                        }
                    }
                }

                return pointCollection;
            }
        }

        /// <summary>
        /// Gets the instance of the class that implements IIMCStatus
        /// </summary>
        /// <returns>Instance of IIMCStatus</returns>
        public IIMCStatus IMCStatus
        {
            get
            {
                if (m_imcStatus == null)
                {
                    m_imcStatus = new TIMCStatus(m_pointDevice.AppConfig.IMCDeviceConfig, m_pointDevice);
                }

                return m_imcStatus;
            }
        }

        /// <summary>
        /// Get only point B of the given XM (XM30 or XM32) and XM type
        /// </summary>
        /// <returns>collection of IMC point  (points B exist online) </returns>
        public System.Collections.Generic.ICollection<IPointReference> GetIMCReferences(OPSupport.App.XMDeviceTypes a_XMDeviceType)
        {
            ICollection<IPointReference> pointCollection = new List<IPointReference>();
            Dictionary<string, XMDeviceTypes> imcDevCollection = m_pointDevice.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList;
            foreach (string imcDevName in imcDevCollection.Keys)
            {
                if (imcDevCollection[imcDevName] == a_XMDeviceType)
                {
                    string[] arr = imcDevName.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                    if (a_XMDeviceType == XMDeviceTypes.Xm30 || a_XMDeviceType == XMDeviceTypes.Xm32)
                    {
                        // Variables 1 to 4, the same range as IMCReferences for XM30/XM32; other
                        // types give an empty collection.
                        for (int i = XM3X_VARIABLE_POINT_B1; i <= XM3X_VARIABLE_AS_POINT_B4; i++)
                        {
                            IPointReference pr = new TPointReference("/imc/devices/" + arr[3] + "/" + i.ToString() + "/", m_pointDevice);
                            pointCollection.Add(pr);
                        }
                    }
                }
            }
            return pointCollection;
        }

        /// <summary>
        /// Returns URIs for the specific XM type
        /// </summary>
        /// <param name="a_XMDeviceType">XM device type to specify URI list</param>
        /// <returns>URI list for the XM device type</returns>
        public IList<string> GetXMDeviceUris(OPSupport.App.XMDeviceTypes a_XMDeviceType)
        {
            Dictionary<string, XMDeviceTypes> imcDevCollection = m_pointDevice.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList;
            List<string> imcCollection = new List<string>();
            foreach (string imcDevName in imcDevCollection.Keys)
            {
                if (imcDevCollection[imcDevName] == a_XMDeviceType)
                { 
                    imcCollection.Add(imcDevName); 
                }
            }
            return imcCollection;
        }

        /// <summary>
        /// Gets the points of the XM70 by HW point type
        /// </summary>
        /// <param name="a_XMDeviceUri">XM device URI</param>
        /// <param name="a_hwPtType">Type of the element</param>
        /// <returns>Collection of point references of this URI and hw type</returns>
        public ICollection<IPointReference> GetXM70References(string a_XMDeviceUri, THwPointTypes a_hwPtType)
        {
            ICollection<IPointReference> pointCollection = new List<IPointReference>();
            string[] arr = a_XMDeviceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            int min_variableRef = 0;
            int max_variableRef = 0;
            // XM70 variable ranges: binary output 1–4, universal as input 5–10, universal input
            // 11–18, pressure 19. An unlisted type leaves both bounds 0 and adds "/0/".
            switch (a_hwPtType)
            {
                case THwPointTypes.BinaryOutput:
                    min_variableRef = XM70_VARIABLE_POINT_B1;
                    max_variableRef = XM70_VARIABLE_AS_POINT_B4;
                    break;
                case THwPointTypes.UniversalAsInput:
                    min_variableRef = XM70_VARIABLE_POINT_UI09;
                    max_variableRef = XM70_VARIABLE_AS_POINT_UI12;
                    break;
                case THwPointTypes.UniversalInput:
                    min_variableRef = XM70_VARIABLE_POINT_UI13;
                    max_variableRef = XM70_VARIABLE_POINT_UI18;
                    break;
                case THwPointTypes.Pressure:
                    min_variableRef = XM70_VARIABLE_POINT_P19;
                    max_variableRef = XM70_VARIABLE_POINT_P19;
                    break;
            }

            for (int i = min_variableRef; i <= max_variableRef; i++)
            {
                IPointReference pr = new TPointReference("/imc/devices/" + arr[3] + "/" + i.ToString(CultureInfo.InvariantCulture)  + "/", m_pointDevice);
                pointCollection.Add(pr);
            }

            return pointCollection;
        }

        public string GetXMSpecificReferenceName(string a_referenceUri)
        {
            string[] arr = a_referenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string refName = string.Empty;

            Dictionary<string, XMDeviceTypes> imcDevCollection = m_pointDevice.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList;
            // The reference's third segment is the device number; looking up
            // "/evox/imc/config/<n>/" finds the module type, otherwise the generic
            // "XM.<n>.UIO<var>" name is used.
            string currentRef = "/evox/imc/config/" + arr[2] + "/";
            if (imcDevCollection.ContainsKey(currentRef))
            {
                XMDeviceTypes xmDeviceType = imcDevCollection[currentRef];
                switch (xmDeviceType)
                {
                    case XMDeviceTypes.Xm30:
                        refName = "XM.30." + arr[2] + ".UIO" + arr[3]; // varible
                        break;
                    case XMDeviceTypes.Xm32:
                        refName = "XM.32." + arr[2] + ".BO" + arr[3] + " (Relay)"; // variable
                        break;
                    case XMDeviceTypes.Xm70:
                        // For XM70 the variable picks the label: 1–4 BO, 5–10 AO/UI pairs, 11–18
                        // UI1–UI7, otherwise P (19 gives P1).
                        int variable = Convert.ToInt32(arr[3]);
                        if (variable <= XM70_VARIABLE_AS_POINT_B4)
                        {
                            refName = "XM.70." + arr[2] + ".BO" + arr[3] + " (Relay)"; // variable
                        }
                        else if ((variable > XM70_VARIABLE_AS_POINT_UI12) && (variable <= XM70_VARIABLE_POINT_UI18))
                        {
                            // Variable 13 minus 10 gives "UI3".
                            refName = "XM.70." + arr[2] + ".UI" + (variable - XM70_VARIABLE_AS_POINT_UI12).ToString();
                        }
                        else if ((variable > XM70_VARIABLE_AS_POINT_B4) && (variable <= XM70_VARIABLE_AS_POINT_UI12))
                        {
                            string appendString = string.Empty;
                            // Variable 7 minus 4 is 3, giving ".AO3/UI11".
                            switch (variable - XM70_VARIABLE_AS_POINT_B4)
                            {
                                case 1:
                                    appendString = ".AO1/UI09";
                                    break;
                                case 2:
                                    appendString = ".AO2/UI10";
                                    break;
                                case 3:
                                    appendString = ".AO3/UI11";
                                    break;
                                case 4:
                                    appendString = ".AO4/UI12";
                                    break;
                                case 5:
                                    appendString = ".AO5/UI13";
                                    break;
                                case 6:
                                    appendString = ".AO6/UI14";
                                    break;
                            }
                            refName = "XM.70." + arr[2] + appendString;
                        }
                        else
                        {
                            refName = "XM.70." + arr[2] + ".P" + (variable - XM70_VARIABLE_POINT_UI18).ToString();
                        }
                        break;
                    case XMDeviceTypes.Ecm:
                        refName = "ECM." + arr[2] + ".ECMVar" + arr[3]; // variable
                        break;
                    default:
                        refName = "XM." + arr[2] + ".UIO" + arr[3];
                        break;
                }
            }
            else
            {
                refName = "XM." + arr[2] + ".UIO" + arr[3];
            }
            return refName;
        }

        /// <summary>
        /// Gets the type of HW point only for XM70
        /// </summary>
        /// <param name="a_refUri">Reference Uri for element</param>
        /// <returns>HW point type related to specific variable 1~4:TBinaryHwOutputPoint; 5~10:TUC600UniversalHwInputOutput; 11~18:TUC600UniversalHwInput; 19:TPressureHwInputPoint</returns>
        public Type GetXM70HwPointType(string a_refUri)
        {
            Type pointType;
            int variable = Convert.ToInt32(a_refUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[3]);
            // Types by variable: 1–4 binary output, 5–10 universal input/output, 11–18 universal
            // input, anything else pressure. Variable 10 falls in the first matching range.
            if (variable >= XM70_OUTPUT_VARIABLE_POINT_B1 && variable <= XM70_OUTPUT_VARIABLE_POINT_B4) // B1 ~ B4
            {
                pointType = typeof(TBinaryHwOutputPoint);
            }
            else if (variable >= XM70_OUTPUT_POINT_UI05 && variable <= XM70_INPUT_VARIABLE_AS_POINT_UI12) // UI1 ~ UI6
            {
                pointType = typeof(TUC600UniversalHwInputOutput);
            }
            else if (variable >= XM70_INPUT_VARIABLE_AS_POINT_UI12 && variable <= XM70_INPUT_VARIABLE_POINT_UI18) // UI7 ~ UI14
            {
                pointType = typeof(TUC600UniversalHwInput);
            }
            else // P19
            {
                pointType = typeof(TPressureHwInputPoint);
            }

            return pointType;
        }

        /// <summary>
        /// Fills in the XM70 point tree view node with references to the 'H/W' points
        /// </summary>
        /// <param name="a_nodes">Tree view node collection of treeview point</param>
        /// <param name="a_pointType">point type to get</param>
        public void UpdateXM70ReferenceSelection(TreeNodeCollection a_nodes, TPointType a_pointType)
            {
                IList<string> uri = GetXMDeviceUris(XMDeviceTypes.Xm70);
                foreach (string xmUri in uri) 
                {
                    string[] arr = xmUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    string key = string.Empty;
                    // The node key is "XM.70." with the fourth URI segment; the tree's child
                    // lookups rely on this same key.
                    key = "XM.70." + arr[3];
                    a_nodes.Add(key.ToString(), key);

                    foreach (THwPointTypes hwPtType in m_pointDevice.HwSupport.GetSupportedHwPoints(a_pointType))
                    {
                        string hwPtKey = TPointUtilities.GetResourceString(TEnumDescription.GetDescription(hwPtType));
                        a_nodes[key].Nodes.Add(hwPtType.ToString(), hwPtKey);
                        foreach (IPointReference pr in GetXM70References(xmUri, hwPtType))
                        {
                            //i.e. XM.70.101.UI1
                            string[] bareName = m_pointDevice.GetReferenceName(pr.ReferenceUri, a_pointType).Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                            a_nodes[key].Nodes[hwPtType.ToString()].Nodes.Add(pr.ReferenceUri, bareName[3]);
                        }
                    }
                }
            }
        /// <summary>
        /// Fills in the TreeNodeCollection (tree view node) with references to the 'H/W' points
        /// </summary>
        /// <param name="a_nodes">Tree view node collection of treeview point</param>
        /// <param name="a_pointType">point type to get</param>
        public void UpdateXM30ReferenceSelection(TreeNodeCollection a_nodes, TPointType a_pointType)
        {
            UpdateXMReferenceSelection(a_nodes, a_pointType, XMDeviceTypes.Xm30);
        }

        /// <summary>
        /// Fills in the TreeNodeCollection (tree view node) with references to the 'H/W' points
        /// </summary>
        /// <param name="a_nodes">Tree view node collection of treeview point</param>
        /// <param name="a_pointType">point type to get</param>
        public void UpdateXM32ReferenceSelection(TreeNodeCollection a_nodes, TPointType a_pointType)
        {
            UpdateXMReferenceSelection(a_nodes, a_pointType, XMDeviceTypes.Xm32);
        }

        private void UpdateXMReferenceSelection(TreeNodeCollection a_nodes, TPointType a_pointType, XMDeviceTypes a_deviceType)
        {
            string imcKey = string.Empty;
            foreach (IPointReference pr in GetIMCReferences(a_deviceType))
            {
                //i.e. XM.30.101.UIO1
                string[] bareName = m_pointDevice.GetReferenceName(pr.ReferenceUri, a_pointType).Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                // A new group node is added only when the "XM.xx.n" prefix changes, so references
                // for one device must come in a row, as GetIMCReferences yields them.
                if (imcKey != bareName[0] + "." + bareName[1] + "." + bareName[2])
                {
                    imcKey = bareName[0] + "." + bareName[1] + "." + bareName[2];
                    a_nodes.Add(imcKey.ToString(), imcKey);

                }
                a_nodes[imcKey.ToString()].Nodes.Add(pr.ReferenceUri, bareName[3]);
            }
        }
        #endregion

        #region modified variable points for XM70
        /// <summary>
        /// 0xE003AE spec
        /// </summary>
        private const int XM70_OUTPUT_POINT_UI05 = 5;
        
        /// <summary>
        /// Min value for Input in XM70
        /// </summary>
        private const int XM70_OUTPUT_VARIABLE_POINT_B1 = 1;
        
        /// <summary>
        /// Max value for Input in XM70
        /// </summary>
        private const int XM70_OUTPUT_VARIABLE_POINT_B4 = 4;
        
        /// <summary>
        /// Max position value for UniversalInput in XM70
        /// </summary>
        private const int XM70_INPUT_VARIABLE_AS_POINT_UI12 = 10;
        
        /// <summary>
        /// Max value for UniversalInput in XM070
        /// </summary>
        private const int XM70_INPUT_VARIABLE_POINT_UI18 = 18;
        
        /// <summary>
        /// Min value for Pressure Input in XM70
        /// </summary>
        private const int XM70_VARIABLE_POINT_P19 = 19;
        
        /// <summary>
        /// XM3X Var point B1
        /// </summary>
        private const int XM3X_VARIABLE_POINT_B1 = 1;
        
        /// <summary>
        /// XM3X Var point as point b4
        /// </summary>
        private const int XM3X_VARIABLE_AS_POINT_B4 = 4;
        
        /// <summary>
        /// XM70 Var Point B1
        /// </summary>
        private const int XM70_VARIABLE_POINT_B1 = 1;
        
        /// <summary>
        /// XM70 Var Point as point b4
        /// </summary>
        private const int XM70_VARIABLE_AS_POINT_B4 = 4;
        
        /// <summary>
        /// XM70 Var point UI09
        /// </summary>
        private const int XM70_VARIABLE_POINT_UI09 = 5;
        
        /// <summary>
        /// XM70 Var point as UI12
        /// </summary>
        private const int XM70_VARIABLE_AS_POINT_UI12 = 10;
        
        /// <summary>
        /// XM70 Var point UI13
        /// </summary>
        private const int XM70_VARIABLE_POINT_UI13 = 11;
        
        /// <summary>
        /// XM70 Var point UI18
        /// </summary>
        private const int XM70_VARIABLE_POINT_UI18 = 18;
        #endregion
    }
}
