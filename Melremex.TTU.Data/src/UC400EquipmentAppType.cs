namespace Melremex.TTU.Data
{
    #region Using Directive


    #endregion


    /// <summary>
    /// UC400 Equipment Loader Controller - ER (Equipment Resource)
    /// </summary>
    public enum UC400EquipmentAppType
    {
        /// <summary>
        /// UC400 Not Commisiioned 
        /// </summary>
        None = 0,

        ///<summary>
        ///UC400 Fan Coil Controller - FC
        ///</summary>
        FC = 1,

        ///<summary>
        ///UC400 Low Ambient Bleed Controller - LB
        ///</summary>
        LB = 2,

        ///<summary>
        ///UC400 Free Floating Zone Controller - FF
        ///</summary>
        FF = 3,

        ///<summary>
        ///UC400 Green Mechanical Room Controller - GN
        ///</summary>
        GN = 4
    }


}
