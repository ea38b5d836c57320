/*
 * Base for system members. It keeps the device and a TSystemAttributes collection built from it,
 * answers property and reference lookups by point type, and lets subclasses load attributes once
 * their name and URI are set.
 */
using System.Collections.Generic;
using TMetadata;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    abstract class TSystemMember : ISystemMember
    {
        protected ISCDevice SCDevice { get; private set; }
        protected TSystemAttributes Attributes { get; private set; }
        public string MemberName { get; protected set; }
        public string MemberUri { get; protected set; }
        public string MemberFullName { get; protected set; }
        
        protected TSystemMember(ISCDevice a_device)
        {
            SCDevice = a_device;
            Attributes = new TSystemAttributes(SCDevice);
        }

        public IList<THwAttribute> GetProperties(TPointType a_pointType)
        {
            return Attributes.GetProperties(a_pointType);
        }

        public virtual IList<IEquipmentAttribute> GetReferences(TPointType a_pointType)
        {
            return Attributes.GetReferences(a_pointType);
        }

        /// <summary>
        /// Passes the current MemberUri and MemberFullName, so subclasses must set both before
        /// calling this.
        /// </summary>
        protected void LoadMemberAttributes(TSmartValue a_svMember, string a_memberContract, IList<string> a_skipKeyNamesList)
        {
            Attributes.LoadAttributes(a_svMember, MemberUri, MemberFullName, a_memberContract, a_skipKeyNamesList);
        }
    }
}
