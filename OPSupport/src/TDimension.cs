/*
 * Describes one physical dimension, such as temperature, and the units it can be shown in.
 * Assigning Dimensionality calls Update, which rebuilds the SI and IP unit lists, the key and the
 * default units from the dimension's contract. For that reason every constructor sets
 * Dimensionality before it looks up any unit. A dimension built from a smart value writes each
 * change of current unit back into that value and marks itself dirty. A relative dimension can
 * follow an absolute temperature dimension, switching between its first SI and first IP unit when
 * the absolute unit changes.
 */
using System;
using System.Collections.Generic;

using TObjectModel;
using TObjectModel.TObjectMgr;

using TOPBase;
using TOPBase.TLogMgr;


namespace OPSupport
{
    public class TDimension : OPSupport.IDimension
    {
        #region Properties and Events

        /// <summary>
        /// Filled only by Update. IP entries reuse the SI TUnit objects when contracts match, so
        /// both lists can hold the same instances.
        /// </summary>
        List<IUnit> m_supportedSIUnits;
        List<IUnit> m_supportedIPUnits;
        IUnit m_CurrentUnit;
        Dimensionality m_Dimensionality;
        IDimension m_absoluteDimension;
        String m_ProductType = "TTU";

        public event AbsoluteDimensionUnitChangeHandler AbsoluteDimensionUnitChanged;

        public bool IsDirty { get; set; }

        public String Key { get; private set; }        

        public TSmartValue DimesionSV { get; private set; }

        public TUnitSystem CurrentUnitUnitSystem { get; private set; }
 
        public IUnit DefaultSIUnit { get; private set; }

        public IUnit DefaultIPUnit { get; private set; }

        public IUnit DefaultControllerUnit { get; private set; }

        public Dimensionality Dimensionality 
        {
            get
            {
                return m_Dimensionality;
            }
            private set
            {
                m_Dimensionality = value;
                // Every assignment rebuilds the unit lists, so units looked up before a change of
                // Dimensionality no longer belong to the lists.
                Update();
            }
        }

        public String ProductType
        {
            get { return m_ProductType; }
            set { m_ProductType = value; }
        }

        public IDimension AbsoluteDimension
        {
            get { return m_absoluteDimension; }
            set
            {
                m_absoluteDimension = value;

                // Subscribes so that this dimension follows the absolute dimension's unit changes.
                // Assigning null throws here.
                m_absoluteDimension.AbsoluteDimensionUnitChanged += OnAbsoluteDimensionUnitChanged;
            }
        }

        public bool IsNonShowDimension 
        {
            get
            {
                return Dimensionality.Equals(Dimensionality.TemperatureDelta) ||
                    this.Dimensionality.Equals(Dimensionality.UnconvertedUnit) ||
                    this.Dimensionality.Equals(Dimensionality.None);
            }
        }

        public IUnit CurrentUnit
        {
            get
            {
                return m_CurrentUnit;
            }
            set
            {
                // Only a value equal to one of the supported units is taken. Otherwise the old
                // unit stays, but the smart value is still rewritten and
                // AbsoluteDimensionUnitChanged still fires.
                foreach (var item in this.SupportedUnits)
                {
                    if (item.Equals(value))
                    {
                        m_CurrentUnit = item;
                        break;
                    }
                }
                UpdateUnitToSmartValue();

                if (this.AbsoluteDimensionUnitChanged != null)
                {
                    // Lets dimensions that follow this one as their absolute dimension switch
                    // units too.
                    this.AbsoluteDimensionUnitChanged();
                }
			
			}
		}

        public IList<IUnit> SupportedSIUnits
        {
            get { return m_supportedSIUnits; }
        }

        public IList<IUnit> SupportedIPUnits
        {
            get { return m_supportedIPUnits; }
        }

        public IList<IUnit> SupportedUnits
        {
            get
            {
                // Lists IP units first, then adds each SI unit whose contract is not already
                // present. Example: IP {degF}, SI {degC, degF} gives {degF, degC}.
                var tempUnitList = new List<IUnit>();
                tempUnitList.AddRange(this.SupportedIPUnits);
                foreach (var item in this.SupportedSIUnits)
                {
                    bool found = false;
                    foreach (var tempUnit in tempUnitList)
                    {
                        if (tempUnit.UnitContract.Equals(item.UnitContract))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        tempUnitList.Add(item);
                    }
                }
                return tempUnitList;
            }
        }


        public bool IsUnitSupported(String a_UnitContract)
        {
            return GetUnit(a_UnitContract) != null;
        }

        public IUnit GetUnit(String a_UnitContract)
        {
            IUnit l_Unit = null;

            // Contracts are stored with a trailing slash, so one is appended before matching:
            // "melremex:Unit/degC_v1" matches "melremex:Unit/degC_v1/". SI units are searched
            // before IP units. A null or empty contract returns null.
            if (!String.IsNullOrEmpty(a_UnitContract))
            {
                if (!a_UnitContract.EndsWith("/"))
                {
                    a_UnitContract = a_UnitContract + "/";
                }

                l_Unit = m_supportedSIUnits.Find(l_Unit1 => l_Unit1.UnitContract.Equals(a_UnitContract))
                    ?? m_supportedIPUnits.Find(l_Unit1 => l_Unit1.UnitContract.Equals(a_UnitContract));
            }
            return l_Unit;
        }

        #endregion

        #region Constructor

        public TDimension(Dimensionality a_Dimensionality, String a_CurrentUnit)
        {
            if (String.IsNullOrEmpty(a_CurrentUnit))
            {
                throw new ArgumentNullException("a_CurrentUnit");
            }

            // Must come before the unit check, because the lists that IsUnitSupported searches are
            // built here.
            this.Dimensionality = a_Dimensionality;

            if (!IsUnitSupported(a_CurrentUnit))
            {
                throw new NotSupportedException(
                    String.Format("The unit {0} is not supported for dimensionality {1}", a_CurrentUnit, this.Dimensionality));
            }
			
			m_CurrentUnit = GetUnit(a_CurrentUnit);
		}

        public TDimension(Dimensionality a_Dimensionality)
        {
            this.Dimensionality = a_Dimensionality;
            // Can be null when the default controller unit is not among the supported units.
            this.m_CurrentUnit = this.DefaultControllerUnit;
        }

        public TDimension(TSmartValue a_DimensionSV)
        {
            try
            {
                // Without a "dimensionality" entry the unit lists are never built, so the Find
                // calls below throw and the catch resets everything.
                if (a_DimensionSV.ConstituantSmartValues.Contains("dimensionality"))
                {
                    int l_Dimensionality = (int)a_DimensionSV.ConstituantSmartValues["dimensionality"].GetValue();
                    this.Dimensionality = (Dimensionality)l_Dimensionality;
                }

                if (a_DimensionSV.ConstituantSmartValues.Contains("unit"))
                {
                    String l_Unit = (String)a_DimensionSV.ConstituantSmartValues["unit"].GetValue();
                    m_CurrentUnit = GetUnit(l_Unit);
                }

                DimesionSV = a_DimensionSV;

                // The unit system is IP when the unit appears in the IP list, else SI, else
                // Custom. A unit in both lists counts as IP. An unknown unit leaves CurrentUnit
                // null, which throws and is handled by the catch.
                if (m_supportedIPUnits.Find(l_Unit1 => l_Unit1.UnitContract.Equals(this.CurrentUnit.UnitContract)) != null)
                {
                    CurrentUnitUnitSystem = TUnitSystem.IP;
                }
                else if (m_supportedSIUnits.Find(l_Unit1 => l_Unit1.UnitContract.Equals(this.CurrentUnit.UnitContract)) != null)
                {
                    CurrentUnitUnitSystem = TUnitSystem.SI;
                }
                else
                {
                    CurrentUnitUnitSystem = TUnitSystem.Custom;
                }
            }
            catch (Exception)
            {
                // Any failure leaves a None dimension with no unit and no backing smart value, so
                // later unit changes are not written anywhere.
                this.Dimensionality = Dimensionality.None;
                this.m_CurrentUnit = null;
                this.DimesionSV = null;
            }
        }

        #endregion

        #region Member functions

        private void Update()
        {
            // The lists are reset before the lookup, so a dimensionality without a contract ends
            // up with empty lists instead of stale ones.
            m_supportedSIUnits = new List<IUnit>();
            m_supportedIPUnits = new List<IUnit>();

            try
            {
                var l_Contract = TDimensionalityEnumInfo.GetContract(this.Dimensionality);
                if (!String.IsNullOrEmpty(l_Contract))
                {
                    TSmartValue l_SV = TSmartValueFactory.CreateSmartValue(l_Contract);
                    if (l_SV != null)
                    {
                        if (l_SV.Contains("key"))
                        {
                            TSmartValue l_KeySv = l_SV.ConstituantSmartValues["key"];
                            Key = l_KeySv.PropertyAttributes.Value.ToString();
                        }

                        if (l_SV.Contains("supportedSiUnits"))
                        {
                            foreach (System.Collections.DictionaryEntry deNode in l_SV.ConstituantSmartValues["supportedSiUnits"].ConstituantSmartValues)
                            {
                                var l_smartValueNext = deNode.Value as TSmartValue;
                                if (l_smartValueNext != null)
                                {
                                    IUnit l_Unit = new TUnit(l_smartValueNext.PropertyAttributes.Href);
                                    this.m_supportedSIUnits.Add(l_Unit);

                                }
                            }
                        }

                        if (l_SV.Contains("supportedIpUnits"))
                        {
                            foreach (System.Collections.DictionaryEntry deNode in l_SV.ConstituantSmartValues["supportedIpUnits"].ConstituantSmartValues)
                            {
                                var l_smartValueNext = deNode.Value as TSmartValue;
                                if (l_smartValueNext != null)
                                {
                                    var l_UnitContract = l_smartValueNext.PropertyAttributes.Href;
                                    // Reuses the SI instance for a contract found in both lists,
                                    // so the two lists share that TUnit object.
                                    IUnit l_Unit = this.m_supportedSIUnits.Find(unit => unit.UnitContract.Equals(l_UnitContract)) ?? new TUnit(l_UnitContract);
                                    this.m_supportedIPUnits.Add(l_Unit);
                                }
                            }
                        }
                    }

                    // The defaults are set only when a contract exists. Each is null if its
                    // default contract is not in either list.
                    this.DefaultIPUnit = this.GetUnit(TDimensionalityEnumInfo.GetDefaultIPUnit(this.Dimensionality));
                    this.DefaultSIUnit = this.GetUnit(TDimensionalityEnumInfo.GetDefaultSIUnit(this.Dimensionality));
                    this.DefaultControllerUnit = this.GetUnit(TDimensionalityEnumInfo.GetDefaultControllerUnit(this.Dimensionality));


                }
            }
            catch (Exception ex)
            {
                // Errors are only printed, which can leave the lists partly filled.
                Console.WriteLine(ex.Message);
            }
		}

        private void UpdateUnitToSmartValue()
        {
            if (DimesionSV != null && m_CurrentUnit != null)
            {
                String l_UnitContract = m_CurrentUnit.UnitContract;
                // Strips the trailing slash that contracts carry internally, because the smart
                // value stores the contract without it.
                if (l_UnitContract.EndsWith("/"))
                {
                    l_UnitContract = l_UnitContract.Remove(l_UnitContract.LastIndexOf("/"));
                }

                DimesionSV.ConstituantSmartValues["unit"].SetValue(l_UnitContract); 
                IsDirty = true;
            }
        }

        private void OnAbsoluteDimensionUnitChanged()
        {
            if (m_absoluteDimension != null
                && m_absoluteDimension.Dimensionality == Dimensionality.Temperature)
            {
                // Picks the first SI unit when the absolute temperature is in degrees Celsius, and
                // the first IP unit for any other unit. Assigning CurrentUnit raises this
                // dimension's own change event in turn.
                if (String.CompareOrdinal(this.m_absoluteDimension.CurrentUnit.UnitContract, "melremex:Unit/degC_v1/") == 0)
                {
                    this.CurrentUnit = this.SupportedSIUnits[0];
                }
                else
                {
                    this.CurrentUnit = this.SupportedIPUnits[0];
                }

                IsDirty = true;
            }
        }

        #endregion
    }
}
