namespace Melremex.TTU.Data.IMC
{
    #region using directives

    using System.Collections.Generic;

    #endregion
    /// <summary>
    /// Represents the configuration of an IMC.
    /// </summary>
    public interface IIMCConfig
    {
        /// <summary>
        /// Gets the Collections of inatances to the IMC. Used only for HVAC-PRO.
        /// </summary>
        /// <value>The instances.</value>
        IList<IIMCConfiguration> Instances { get;}

        /// <summary>
        /// Makes a instance of IMC.
        /// </summary>
        void MakeInstance();

        /// <summary>
        /// Deletes a instance of IMC.
        /// </summary>
        /// <param name="a_InstanceValue">instance value of the IMC to be deleted</param>
        void DeleteInstance(int a_InstanceValue);

        /// <summary>
        /// Applies new Instanve Value.
        /// </summary>
        /// <param name="a_InstanceValue">The a_ instance value.</param>
        void ApplyInstance(int a_InstanceValue);
    }
}
