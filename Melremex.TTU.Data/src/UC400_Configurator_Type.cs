namespace Melremex.TTU.Data
{
    /// <summary>
    /// Configurator type
    /// </summary>
    public enum UC400_Configurator_Type
    {
        /// <summary>
        /// Base Controller
        /// </summary>
        BC = 0, 

        /// <summary>
        /// Custom Programmed Controller
        /// </summary>
        Custom_Programmed = 1,

        /// <summary>
        /// Fan Coil Controller
        /// </summary>
        FC = 2,

        /// <summary>
        /// Unit Ventilator Controller
        /// </summary>
        UV = 3,

        /// <summary>
        /// Variable Speed Water Source Heat Pump Controller
        /// </summary>
        VS_WSHP = 4,

        /// <summary>
        /// VAV Cotroller
        /// </summary>
        VAV = 5,

        UC400_BlowerCoil = 6,
        UC400_Evalution = 7,
        WSHP = 8
    }
}
