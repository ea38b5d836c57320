using System.Collections.Generic;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Define the base members and methods for interacting with the system member information.
    /// </summary>
    public interface ISystemMember
    {
        /// <summary>
        /// Gets the Uri of the system's member uri.
        /// </summary>
        string MemberUri { get; }

        /// <summary>
        /// Gets the name of the system's member.
        /// </summary>
        string MemberName { get; }

        /// <summary>
        /// Gets the member's original name.
        /// </summary>
        string MemberFullName { get; }

        /// <summary>
        /// Gets the properties of the member based on a specified point type.
        /// </summary>
        /// <param name="a_pointType">The point type to find the properties for.</param>
        /// <returns>A collection of attributes.</returns>
        IList<THwAttribute> GetProperties(TPointType a_pointType);
        /// <summary>
        /// Gets the equipment reference for each member
        /// </summary>
        /// <param name="a_pointType">The type of point for the requested references.</param>
        /// <returns>List of references.</returns>
        IList<IEquipmentAttribute> GetReferences(TPointType a_pointType);
    }
}
