/*
 * Builds a unit from a contract string. The constructor rejects null or empty input, then
 * UpdateUnitInfo parses the contract into a smart value through TSmartValueFactory and copies its
 * symbol, scale and offset. Equality compares the runtime type and the contract string.
 */
using System;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace OPSupport
{
    public class TUnit : IUnit, IEquatable<IUnit>
    {
        #region Constructor

        public TUnit(string a_UnitContract)
        {
            if (string.IsNullOrEmpty(a_UnitContract))
            {
                throw new ArgumentNullException("a_UnitContract");
            }

            UpdateUnitInfo(a_UnitContract);
        }

        #endregion

        #region Properties

        public string UnitContract
        {
            get;
            private set;
        }

        public string Symbol
        {
            get;
            private set;
        }

        public double Scale
        {
            get;
            private set;
        }

        public double Offset
        {
            get;
            private set;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Any failure while building or reading the definition is written to the console and
        /// thrown on, so no unit is built without its contract.
        /// </summary>
        private void UpdateUnitInfo(string a_UnitContract)
        {
            try
            {
                TSmartValue l_UnitInfoSV = TSmartValueFactory.CreateSmartValue(a_UnitContract);

                // Each field is optional. A missing one keeps its default: Symbol stays null, and
                // Scale and Offset stay 0.
                if (l_UnitInfoSV.Contains("symbol"))
                {
                    Symbol = (string)(l_UnitInfoSV.ConstituantSmartValues["symbol"].GetValue());
                }

                if (l_UnitInfoSV.Contains("scale"))
                {
                    Scale = Convert.ToDouble(l_UnitInfoSV.ConstituantSmartValues["scale"].GetValue());
                }

                if (l_UnitInfoSV.Contains("offset"))
                {
                    Offset = Convert.ToDouble(l_UnitInfoSV.ConstituantSmartValues["offset"].GetValue());
                }

                // This is assigned only after all three reads succeed.
                UnitContract = a_UnitContract;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // A bare throw passes the original exception and stack trace on to the
                // constructor's caller.
                throw;
            }
        }

        #endregion
        #region IEquatable<IUnit> Members

        public bool Equals(IUnit other)
        {
            // Two units are equal only if they are the same concrete class and their contract
            // strings match ordinally.
            return other.GetType() == this.GetType() && other.UnitContract.Equals(UnitContract);
        }

        #endregion
    }
}
