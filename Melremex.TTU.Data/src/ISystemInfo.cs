using System.Collections.Generic;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Define the base members and methods for interacting with the system information.
    /// </summary>
    public interface ISystemInfo
    {
        /// <summary>
        /// Gets the system Uri.
        /// </summary>
        string Uri { get; }

        /// <summary>
        /// Gets the system Name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets information about if the system contains members.
        /// </summary>
        bool HasMembers { get; }

        /// <summary>
        /// Gets the type of the system.
        /// </summary>
        SystemType Type { get; }

        /// <summary>
        /// Gets the members of the system.
        /// </summary>
        IList<ISystemMember> Members { get; }

        /// <summary>
        /// Gets the set of properties for the defined member type.
        /// </summary>
        /// <param name="a_pointType">The type of point for the requested properties.</param>
        /// <returns>A list of attribute objects.</returns>
        IList<THwAttribute> GetProperties(TPointType a_pointType);
        /// <summary>
        /// Gets the equipment references for the member
        /// </summary>
        /// <param name="a_pointType">The type of point for the requested properties.</param>
        /// <returns>List of references.</returns>
        IList<IEquipmentAttribute> GetReferences(TPointType a_pointType);
    }
}
