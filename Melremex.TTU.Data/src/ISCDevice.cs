using System.Collections.Generic;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// An interface for an SC device that extends the functionality of a point device.
    /// </summary>
    public interface ISCDevice : IPointDevice
    {
        /// <summary>
        /// Gets the version of the SC hardware.
        /// </summary>
        SCVersion SCVersion { get; }
        /// <summary>
        /// Gets the name resolver for SC logics.
        /// </summary>
        /// <param name="a_uri">Uri which holds an UI or property key</param>
        /// <returns>A name resolver of type INameForUri</returns>
        INameForUri GetUriNameResolver(string a_uri);
        /// <summary>
        /// Gets equipments below the specified equip uri
        /// </summary>
        /// <param name="a_equipmentUri">An equipment uri</param>
        /// <returns>list of key value pair of uri, name for each equipment present below the specified equip uri</returns>
        IList<KeyValuePair<string, string>> GetEquipments(string a_equipmentUri);

        /// <summary>
        /// Returns pairs of URI and name for the systems below the given system URI.
        /// </summary>
        IList<KeyValuePair<string, string>> GetSystems(string a_sysUri);

        /// <summary>
        /// Gets the property direction caching
        /// </summary>
        Dictionary<string, string> PropertyDirection { get; }

        /// <summary>
        /// Gets the Equipment points display name
        /// </summary>
        Dictionary<string, string> EquipmentPtsDisplayNames { get; }

        /// <summary>
        /// Gets the references for the given equipment
        /// </summary>
        /// <param name="a_ownerUri">The owner uri</param>
        /// <returns>list of software references</returns>
        IEnumerable<ISoftwareReference> GetReferences(string a_ownerUri);

        /// <summary>
        /// Gets the equipment attributes for the given equipment
        /// </summary>
        /// <param name="a_ownerUri">The owner uri</param>
        /// <returns>list of attributes ane its values</returns>
        IList<IEquipmentAttribute> GetEquipmentAttributes(string a_ownerUri);
        /// <summary>
        /// Gets the details of the Wireless Commissioning Interface (WCI Number)
        /// </summary>
        TStatus ReadSCWCIDetails();

        /// <summary>
        /// Gets the WCI communication status
        /// </summary>
        /// <param name="a_scWCINumber">The WCI number</param>
        /// <returns>True if WCI board communication is up else False</returns> 
        bool IsWCICommUp(string a_scWCINumber);

        /// <summary>
        /// Gets whether the WCI Filter is enabled.
        /// </summary>
        bool FilterEnabled { get; }

        /// <summary>
        /// Gets or Sets the logged in user name
        /// </summary>
        string UserId { get; set; }

        /// <summary>
        /// Gets or Sets the logged in password.
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// Gets the point type for the given point uri.
        /// </summary>
        /// <param name="a_uri">The point uri.</param>
        /// <returns>A TPointType instance representing the point type.</returns>
        TPointType GetPointTypeByUri(string a_uri);

        /// <summary>
        /// Gets the Equipment Display Name for the given key.
        /// </summary>
        /// <param name="a_Key">Translation Key</param>
        /// <returns>Returns the string value of the equipment Display Name.</returns>
        string GetEquipmentDisplayName(string a_Key);

        /// <summary>
        /// return all WCI number
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        System.Collections.ArrayList SCWCIList { get; }

        /// <summary>
        /// only used in CGTOP, set the selected WCI number on SC device
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        string SelectedWCINumber { get; set; }

        /// <summary>
        /// Gets whether the wireless board is up and running in connection.
        /// </summary>
        bool IsWirelessBoardUp { get; }


        /// <summary>
        /// The system info lists, one each for the CPC, area and VAS systems.
        /// </summary>
        ISystemInfoList CPCInfoList { get; }

        ISystemInfoList AreaInfoList { get; }

        ISystemInfoList VasInfoList { get ;}

    }
}
