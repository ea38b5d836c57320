using System;
using System.Collections.Generic;
using TObjectModel.TObjectMgr;

namespace TObjectModel
{
    /// <summary>
    /// An enumerator that allows iterating over the contents of a smart data.
    /// </summary>
    public sealed class SmartDataEnumerator : IEnumerator<TSmartValue>
    {
        /// <summary>
        /// Set by every MoveNext and cleared by Reset; true only on the step that switched to a new
        /// smart data, including the very first step.
        /// </summary>
        private bool _newData = false;
        private TSmartData _currentSmartData;
        private TSmartData _smartData;
        private IEnumerator<TObjectModel.TObjectMgr.TSmartValue> _valueEnumerator;
        private IEnumerator<TObjectModel.TObjectMgr.TSmartValue> _initialValues;
        private IEnumerator<TSmartData> _dataEnumerator;

        #region IEnumerator<SmartValue> Members

        /// <summary>
        /// Gets the current enumerator value.
        /// </summary>
        public TSmartValue Current
        {
            get
            {
                TSmartValue sv = null;
                // Before the first MoveNext, or after Reset or Dispose, there is no active value
                // enumerator, so reading Current throws instead of returning null.
                if (_valueEnumerator != null)
                {
                    sv = _valueEnumerator.Current;
                }
                else
                {
                    throw new InvalidOperationException();
                }
                return (sv);
            }
        }
        #endregion //IEnumerator<SmartValue> Members

        #region IDisposable Members

        /// <summary>
        /// Disposes all acquired resources by this enumerator.
        /// </summary>
        public void Dispose()
        {
            if (_valueEnumerator != null)
            {
                _valueEnumerator.Dispose();
                _valueEnumerator = null;
            }
            if (_dataEnumerator != null)
            {
                _dataEnumerator.Dispose();
                _dataEnumerator = null;
            }
            if (_initialValues != null)
            {
                _initialValues.Dispose();
                _initialValues = null;
            }
        }
        #endregion //IDisposable Members

        #region IEnumerator Members

        /// <summary>
        /// Gets the current enumerator value.
        /// </summary>
        object System.Collections.IEnumerator.Current
        {
            get 
            {
                return (Current);
            }
        }

        /// <summary>
        /// Advances the enumerator to the next element in the collection. Used by foreach.
        /// </summary>
        /// <returns>true if the enumerator was successfully advanced to the next element; 
        /// false if the enumerator has passed the end of the collection.</returns>
        public bool MoveNext()
        {
            bool res = false;
            bool newData = false;

            // Move next in the current enumerator.
            if (_valueEnumerator != null)
            {
                // Values of the current data come first; child data are entered only after the
                // current value enumerator is exhausted.
                res = _valueEnumerator.MoveNext();

                // try to move to the next child-datastructure to enumerate over
                while (!res && (_dataEnumerator != null) && _dataEnumerator.MoveNext())
                {
                    newData = true;
                    _currentSmartData = _dataEnumerator.Current;

                    // A child with no values makes MoveNext return false here, so the loop goes
                    // on to the next child.
                    _valueEnumerator = _dataEnumerator.Current.ConstituantSmartValues.Values.GetEnumerator();
                    res = _valueEnumerator.MoveNext();
                }
            }
            // Move next in the smartvalues of the smartdata.
            else if (_initialValues != null)
            {
                // First call when the root has values: the root's own value enumerator is used
                // before any child is visited.
                newData = true;
                _currentSmartData = _smartData;
                _valueEnumerator = _initialValues;
                res = _valueEnumerator.MoveNext();
            }
            // The data set to move over has no smartvalues, but possibly child-datastructures
            else if (_dataEnumerator != null)
            {
                newData = true;
                // First call when the root has no values but has children. The MoveNext result is
                // not checked, which relies on the constructor creating this enumerator only when
                // Count is above zero.
                _dataEnumerator.MoveNext();
                _currentSmartData = _dataEnumerator.Current;

                _valueEnumerator = _currentSmartData.ConstituantSmartValues.Values.GetEnumerator();
                res = _valueEnumerator.MoveNext();
                while (!res && _dataEnumerator.MoveNext())
                {
                    _currentSmartData = _dataEnumerator.Current;
                    _valueEnumerator = _currentSmartData.ConstituantSmartValues.Values.GetEnumerator();
                    res = _valueEnumerator.MoveNext();
                }
            }
            // Written on every call, so NewData reflects only the most recent step.
            NewData = newData;
            return (res);
        }

        /// <summary>
        /// Sets the enumerator to its initial position, which is before the first element in the collection.
        /// </summary>
        public void Reset()
        {
            if (_dataEnumerator != null)
            {
                _dataEnumerator.Reset();
            }
            if (_initialValues != null)
            {
                _initialValues.Reset();
            }
            // Clearing the value enumerator sends the next MoveNext back down the start-up
            // branches, beginning again with the root's values.
            _valueEnumerator = null;
            _currentSmartData = null;
            NewData = false;
        }

        #endregion //IEnumerator Members

        /// <summary>
        /// A flag that indicates to the user that the data object of the current value
        /// has changed in the last iteration step.
        /// </summary>
        public bool NewData
        {
            get 
            {
                return (_newData);
            }
            private set
            {
                _newData = value;
            }
        }

        /// <summary>
        /// Enumerator class used for SmartData objects. This class will never do a deep enumeration.
        /// </summary>
        /// <param name="a_data">SmartData to enumerate over.</param>
        internal SmartDataEnumerator(TSmartData a_data)
        {
            if (a_data == null)
            {
                throw new ArgumentNullException();
            }
            _smartData = a_data;

            // Enumerators are created only for non-empty collections; MoveNext treats null as
            // "nothing to visit", so a data with neither values nor children yields nothing.
            if (_smartData.ConstituantSmartData.Count > 0)
            {
                _dataEnumerator = _smartData.ConstituantSmartData.GetEnumerator();
            }
            if (_smartData.ConstituantSmartValues.Count > 0)
            {
                // This enumerator over the root values is handed over to become the value
                // enumerator on the first MoveNext.
                _initialValues = _smartData.ConstituantSmartValues.Values.GetEnumerator();
            }
        }
    }
}
