namespace Melremex.TTU.Data
{
    #region Namespaces

    using System;

    #endregion

    /// <summary>
    /// Cross Referencing (XrefType) represents a list of types of entities which can be 
    /// cross referenced. Cross referencing is a relationship between the current entity with 
    /// <see cref="TReferenceType.Unknown"/> and another TTU entity. For example, a THardwarePoint 
    /// can have cross reference with another TPoint. To check the reference between them, 
    /// the other point should be <see cref="TReferenceType.Point_Reference"/>.
    /// </summary>
    public enum TReferenceType
    {
        /// <summary>
        /// Reference type for cross referenced point.
        /// For example: This hardware point is configured to have another Point as the Sensor for 
        /// temperature control. In this case the current hardware point is cross referenced to another Point.
        /// </summary>
        Point_Reference,

        /// <summary>
        /// Reference type for one hardware point cross-referenced to another hardware point. 
        /// For example: This hardware point is mapped on the bottom of another point. (Used in special cases)
        /// </summary>
        Feedback_Reference,

        /// <summary>
        /// TEquipmentBlock is cross-referenced with this hardware point.
        /// </summary>
        EquipmentBlock_Reference,

        /// <summary>
        /// Data log cross reference.
        /// </summary>
        Datalog,

        /// <summary>
        /// Status cross reference.
        /// </summary>
        Status,

        /// <summary>
        /// Type indicates the Configuration Xref.
        /// </summary>
        Configuration,

        /// <summary>
        /// Summary. This xref type is a part of ScenicView driver customization.
        /// </summary>
        Points_Summary,

        /// <summary>
        /// Not known type.
        /// </summary>
        Unknown
    }
}
