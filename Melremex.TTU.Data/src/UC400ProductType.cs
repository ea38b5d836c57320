namespace Melremex.TTU.Data
{
    #region Namespaces

    using System.ComponentModel;

    #endregion

    /// <summary>
    /// List the types of Products supported by UC 400.
    /// </summary>
    public enum UC400ProductType
    {
        /// <summary>
        /// UC400 Hardware
        /// </summary>
        [DescriptionAttribute("UC400 Hardware")]
        UC400_Hardware = 0,

        /// <summary>
        /// UC400 General Controller
        /// </summary>
        [DescriptionAttribute("UC400")]
        UC400,

        /// <summary>
        /// BCI-I Controller
        /// </summary>
        [DescriptionAttribute("BCI-I")]
        BCI_I,

        /// <summary>
        /// BCI-R Controller
        /// </summary>
        [DescriptionAttribute("BCI-R")]
        BCI_R,

        /// <summary>
        /// UC400 Cooling Tower Controller
        /// </summary>
        [DescriptionAttribute("BCI-C")]
        BCI_C,

        eUC400EP = UC400_Hardware, eUC400FP = UC400, eBCIE = BCI_I, eBCIR = BCI_R, eBCIC = BCI_C
    }
}
