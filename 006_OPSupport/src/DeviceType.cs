using System;

namespace OPSupport
{
    /// <summary>
    /// This enumeration gives the possible Controller types.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// Controller Type is UC800.
        /// </summary>
        UC800,

        /// <summary>
        /// Controller Type is UC400.
        /// </summary>
        UC400,

        /// <summary>
        /// Controller Type is ServerComponent.
        /// </summary>
        SC,

        /// <summary>
        /// Controller Type is Undefined.
        /// </summary>
        Undefined,

        /// <summary>
        /// Controller Type is UC600.
        /// </summary>
        UC600,

        /// <summary>
        /// Controller Type is WTU.
        /// </summary>
        WTU,

        /// <summary>
        /// Controller Type is TD7.
        /// </summary>
        TD7,

        /// <summary>
        /// Controller Type is TD12
        /// </summary>
        TD12,

        /// <summary>
        /// Controller Type is UC210
        /// </summary>
        UC210
    };
}
