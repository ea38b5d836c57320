using System.Collections.Generic;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Interface for the list of outputs for the OutSelect points
    /// </summary>
    public interface IStateOutPutList : IEnumerable<KeyValuePair<int, IBOReferenceList>>
    {
        /// <summary>
        /// Gets the Count for the list of outputs
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Method to add an Object reference to the StateOutputList
        /// </summary>
        /// <param name="a_StateIndex">The state index for which the BO reference needs to be added.</param>
        /// <param name="a_BOReferenceUri">The BO reference Uri which needs to be added.</param>
        /// <returns>Returns the total number of Object references for a particular index.</returns>
        int Add(int a_StateIndex, string a_BOReferenceUri);

        /// <summary>
        /// Method to Remove a BO reference from the list of references.
        /// </summary>
        /// <param name="a_StateIndex">The state index from where the BO reference should be removed.</param>
        /// <param name="a_BOReferenceUri">The BO reference uri to be removed.</param>
        void Remove(int a_StateIndex, string a_BOReferenceUri);

        /// <summary>
        /// Method to get the BO Reference List for a particular index.
        /// </summary>
        /// <param name="a_StateIndex">The state index for which the references should be obtained.</param>
        /// <returns>Returns the BO references for the given index.</returns>
        IBOReferenceList GetBOReferenceList(int a_StateIndex);

        /// <summary>
        /// Method to Clear all the Reference indices.
        /// </summary>
        void Clear();
    }
}
