namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using OPSupport.App;
    
    using TOPBase;

    /// <summary>
    /// Interface definition for XM (UC400 Expansion manager) both
    /// XM70 and XM30
    /// </summary>
    public interface IExpansionModules
    {
        #region Interface Methods
        /// <summary>
        /// Point references available on IMC expansion modules.
        /// </summary>
        ICollection<IPointReference> IMCReferences
        {
            get;
        }
        
        /// <summary>
        /// Gets the XM70 references.
        /// </summary>
        /// <param name="a_XMDeviceUri">The XM70 URI.</param>
        /// <param name="a_hwPtType">Type of the hw pt.</param>
        ICollection<IPointReference> GetXM70References(String a_XMDeviceUri, THwPointTypes a_hwPtType);

        

        /// <summary>
        /// Lists the URIs of all attached modules of the given type.
        /// </summary>
        IList<string> GetXMDeviceUris(XMDeviceTypes a_XMDeviceType);

        ICollection<IPointReference> GetIMCReferences(XMDeviceTypes a_XMDeviceType);

        IIMCStatus IMCStatus
        {
            get;
        }

        /// <summary>
        /// These mark tree nodes as selected for references of the given point type. The nodes are
        /// changed in place.
        /// </summary>
        void UpdateXM70ReferenceSelection(TreeNodeCollection a_nodes, TPointType a_pointType);
        void UpdateXM30ReferenceSelection(TreeNodeCollection a_nodes, TPointType a_pointType);

        void UpdateXM32ReferenceSelection(TreeNodeCollection a_nodes, TPointType a_pointType);

        /// <summary>
        /// Resolves a display name for a module-specific reference URI.
        /// </summary>
        string GetXMSpecificReferenceName(string a_referenceUri);

        /// <summary>
        /// Returns the hardware point type behind an XM70 reference URI.
        /// </summary>
        Type GetXM70HwPointType(string a_refUri);

        #endregion
    }
}
