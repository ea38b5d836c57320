/*
 * Declares an enumerable collection of URI strings with count, add, remove, membership test and
 * clear; the meaning of Add's int result is set by implementations.
 */
namespace Melremex.TTU.Data
{
    using System.Collections.Generic;

    public interface IBOReferenceList : IEnumerable<string>
    {
        #region Properties

        int Count { get; }

        #endregion Properties

        #region Methods

        int Add(string a_BOReferenceUri);

        void Remove(string a_BOReferenceUri);

        bool Contains(string a_BOReferenceUri);

        void Clear();

        #endregion Methods
    }
}
