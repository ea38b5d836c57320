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
        UC210,

        OTHER,
        ChillerTGP,
        AirSideCtrl,
        UC800Computer,
        BalancerReversing,
        eB3DX,
        eXM,
        Controllers,
        LonRD,
        LonWorksPablo,
        BacnetPablo,
        BtuC300,
        CCM,
        CGM,
        CIODEVICE,
        SLTD7,

        // Other names for the types above.
        UC = UC800,
        HardwareControl = Controllers,
        CVLegacyUC800 = UC800,
        TUC400 = UC400,
        eUC400 = UC400,
        PointDevice = UC400,
        EvX_MPC = UC400,
        UC400_MSTP = UC400,
        UC400MSTP = UC400,
        UC400PeerToPeer = UC400,
        UC400_MBTCPIP = UC400,
        EvX_UC400l = UC400,
        SpaceCommander = SC,
        TRACER_SC = SC,
        None = Undefined,
        Unknown = Undefined,
        Unkown = Undefined,
        TUC600 = UC600,
        UC600_Series = UC600,
        UC600_MSTP = UC600,
        Wtu = WTU,
        eTD7 = TD7,
        OperatorDisplay_TD7 = TD7,
        OperatorDisplay_TD12 = TD12,
        OTHER_BACNET_DEVICE = OTHER
    };
}
