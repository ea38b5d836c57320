using System;

using TOPBase;

namespace TMetadata
{
    /// <summary>
    /// Device-level traits used when classifying discovered controllers and deciding what they
    /// support.
    /// </summary>
    public interface IDeviceAttributes
    {
        int BundleLimit { get; set; }

        TFamilyType FamilyType { get; set; }

        bool IsUCM { get; set; }

        int LinkType { get; set; }

        TEquipmentType EquipmentType { get; set; }

        bool HasCommunicationState { get; set; }

        /// <summary>
        /// Meaningful only when HasCommunicationState is true.
        /// </summary>
        int CommunicationStateId { get; set; }

        bool IsTrend { get; set; }

        bool IsSchedule { get; set; }

        bool IsSubsystem { get; set; }

        bool IsLighting { get; set; }

        bool IsHVAC { get; set; }

        bool CanSetAnalog { get; set; }

        /// <summary>
        /// A bare integer, so its meaning depends on the protocol mapping that reads it.
        /// </summary>
        int ObjectType { get; set; }

        string ObjectVersion { get; set; }

        string FileType { get; set; }

        string ObjectName { get; set; }

        string Name { get; set; }

        bool IsDevice { get; set; }

        /// <summary>
        /// The same rule query is also declared on IMetadata and IPropertyAttributes, so one
        /// implementation satisfies all three.
        /// </summary>
        bool IsBuildingControlPanel { get; set; }
        
        /// <summary>   Query if this object has rule.  </summary>
        /// <param name="ruleType"> Type of the rule.</param>
        /// <returns>   true if rule, false if not.  </returns>
        bool HasRule(TMetadataRequest.Attrib ruleType);
    }
}
