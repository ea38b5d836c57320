/*
 * Lists the physical quantities a value can measure, each tagged with a contract string and its
 * default SI, IP and controller units. Members count up from None = 0, so Temperature is 1 and
 * State is 31. The aliases at the end reuse those numbers rather than adding new ones. Only the
 * first 27 members, None through Concentration, carry TDimensionalityEnumInfo.
 */
namespace OPSupport
{
    /// <summary>
    /// For every attributed member that declares a DefaultSIUnit, DefaultControllerUnit names that
    /// same unit (Temperature has degC for both), while DefaultIPUnit may differ (degF).
    /// </summary>
    public enum Dimensionality
    {
        /// <summary>
        /// None sets only a controller unit, noUnit, and leaves DefaultSIUnit and DefaultIPUnit
        /// unset.
        /// </summary>
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/none_v1/", DefaultControllerUnit = "melremex:Unit/noUnit_v1/")]
        None = 0,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/temperature_v1/", DefaultSIUnit = "melremex:Unit/degC_v1/", DefaultIPUnit = "melremex:Unit/degF_v1/",DefaultControllerUnit = "melremex:Unit/degC_v1/")]
        Temperature,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/temperatureDelta_v1/", DefaultSIUnit = "melremex:Unit/dDegC_v1/", DefaultIPUnit = "melremex:Unit/dDegF_v1/", DefaultControllerUnit = "melremex:Unit/dDegC_v1/")]
        TemperatureDelta,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/thermalRampRateByTime_v1/", DefaultSIUnit = "melremex:Unit/minPerDegC_v1/", DefaultIPUnit = "melremex:Unit/minPerDegF_v1/", DefaultControllerUnit = "melremex:Unit/minPerDegC_v1/")]
        ThermalRampRateByTime,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/thermalRampRateByTemperature_v1/", DefaultSIUnit = "melremex:Unit/degCPerMin_v1/", DefaultIPUnit = "melremex:Unit/degFPerMin_v1/", DefaultControllerUnit = "melremex:Unit/degCPerMin_v1/")]
        ThermalRampRateByTemperature,
        /// <summary>
        /// Gaseous pressure defaults to Pa for SI and inH2O for IP; the duct and building variants
        /// further down use the same three units under their own contracts.
        /// </summary>
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/pressureGaseous_v1/", DefaultSIUnit = "melremex:Unit/pa_v1/", DefaultIPUnit = "melremex:Unit/inH2O_v1/",DefaultControllerUnit = "melremex:Unit/pa_v1/")]
        PressureGaseous,
        /// <summary>
        /// Fluidic pressure uses kPa and psi instead, so the two pressure members carry different
        /// defaults even though both measure pressure.
        /// </summary>
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/pressureFluidic_v1/", DefaultSIUnit = "melremex:Unit/kPa_v1/", DefaultIPUnit = "melremex:Unit/psi_v1/",DefaultControllerUnit = "melremex:Unit/kPa_v1/")]
        PressureFluidic,
        /// <summary>
        /// Both flow members share literPerSec as SI and controller unit and differ only in the IP
        /// default: ft3PerMin for gaseous, gpm for fluidic.
        /// </summary>
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/flowGaseous_v1/", DefaultSIUnit = "melremex:Unit/literPerSec_v1/", DefaultIPUnit = "melremex:Unit/ft3PerMin_v1/", DefaultControllerUnit = "melremex:Unit/literPerSec_v1/")]
        FlowGaseous,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/flowFluidic_v1/", DefaultSIUnit = "melremex:Unit/literPerSec_v1/", DefaultIPUnit = "melremex:Unit/gpm_v1/", DefaultControllerUnit = "melremex:Unit/literPerSec_v1/")]
        FlowFluidic,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/enthalpy_v1/", DefaultSIUnit = "melremex:Unit/kJPerKgDryAir_v1/", DefaultIPUnit = "melremex:Unit/btuPerLbDryAir_v1/", DefaultControllerUnit = "melremex:Unit/kJPerKgDryAir_v1/")]
        Enthalpy,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/mass_v1/", DefaultSIUnit = "melremex:Unit/kg_v1/", DefaultIPUnit = "melremex:Unit/lbm_v1/", DefaultControllerUnit = "melremex:Unit/kg_v1/")]
        Mass,
        /// <summary>
        /// Electrical power keeps kW in all three slots; cooling and heating power share kW for SI
        /// and controller but switch to tonRefrigeration and btuPerHr for IP.
        /// </summary>
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/powerElectrical_v1/", DefaultSIUnit = "melremex:Unit/kW_v1/", DefaultIPUnit = "melremex:Unit/kW_v1/",DefaultControllerUnit = "melremex:Unit/kW_v1/")]
        PowerElectrical,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/powerCooling_v1/", DefaultSIUnit = "melremex:Unit/kW_v1/", DefaultIPUnit = "melremex:Unit/tonRefrigeration_v1/",DefaultControllerUnit = "melremex:Unit/kW_v1/")]
        PowerCooling,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/powerHeating_v1/", DefaultSIUnit = "melremex:Unit/kW_v1/", DefaultIPUnit = "melremex:Unit/btuPerHr_v1/",DefaultControllerUnit = "melremex:Unit/kW_v1/")]
        PowerHeating,
        /// <summary>
        /// The three energy members follow the same split: kJ for SI and controller, with kWh,
        /// tonRefrigerationHr or btu as the IP default.
        /// </summary>
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/energyElectrical_v1/", DefaultSIUnit = "melremex:Unit/kJ_v1/", DefaultIPUnit = "melremex:Unit/kWh_v1/", DefaultControllerUnit = "melremex:Unit/kJ_v1/")]
        EnergyElectrical,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/energyCooling_v1/", DefaultSIUnit = "melremex:Unit/kJ_v1/", DefaultIPUnit = "melremex:Unit/tonRefrigerationHr_v1/",DefaultControllerUnit = "melremex:Unit/kJ_v1/")]
        EnergyCooling,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/energyHeating_v1/", DefaultSIUnit = "melremex:Unit/kJ_v1/", DefaultIPUnit = "melremex:Unit/btu_v1/",DefaultControllerUnit = "melremex:Unit/kJ_v1/")]
        EnergyHeating,
        /// <summary>
        /// Current, Voltage and ElectricalResistance name one unit for all three systems, so an SI
        /// or IP preference yields the same unit for them.
        /// </summary>
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/current_v1/", DefaultSIUnit = "melremex:Unit/amp_v1/", DefaultIPUnit = "melremex:Unit/amp_v1/",DefaultControllerUnit = "melremex:Unit/amp_v1/")]
        Current,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/voltage_v1/", DefaultSIUnit = "melremex:Unit/volt_v1/", DefaultIPUnit = "melremex:Unit/volt_v1/",DefaultControllerUnit = "melremex:Unit/volt_v1/")]
        Voltage,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/electricalResistance_v1/", DefaultSIUnit = "melremex:Unit/ohm_v1/", DefaultIPUnit = "melremex:Unit/ohm_v1/",DefaultControllerUnit = "melremex:Unit/ohm_v1/")]
        ElectricalResistance,
        /// <summary>
        /// UnconvertedUnit maps every unit slot to noUnit, unlike None, which declares only the
        /// controller unit.
        /// </summary>
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/unconvertedUnit_v1/", DefaultSIUnit = "melremex:Unit/noUnit_v1/", DefaultIPUnit = "melremex:Unit/noUnit_v1/",DefaultControllerUnit = "melremex:Unit/noUnit_v1/")]
        UnconvertedUnit,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/pressureGaseousDuct_v1/", DefaultSIUnit = "melremex:Unit/pa_v1/", DefaultIPUnit = "melremex:Unit/inH2O_v1/",DefaultControllerUnit = "melremex:Unit/pa_v1/")]
        PressureGaseousDuct,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/pressureGaseousBuilding_v1/", DefaultSIUnit = "melremex:Unit/pa_v1/", DefaultIPUnit = "melremex:Unit/inH2O_v1/",DefaultControllerUnit = "melremex:Unit/pa_v1/")]
        PressureGaseousBuilding,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/area_v1/", DefaultSIUnit = "melremex:Unit/meter2_v1/", DefaultIPUnit = "melremex:Unit/ft2_v1/",DefaultControllerUnit = "melremex:Unit/meter2_v1/")]
        Area,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/acceleration_v1/", DefaultSIUnit = "melremex:Unit/meterPerSec2_v1/", DefaultIPUnit = "melremex:Unit/ftPerSec2_v1/", DefaultControllerUnit = "melremex:Unit/meterPerSec2_v1/")]
        Acceleration,
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/percentage_v1/", DefaultSIUnit = "melremex:Unit/percent_v1/", DefaultIPUnit = "melremex:Unit/percent_v1/", DefaultControllerUnit = "melremex:Unit/percent_v1/")]
        Percentage,
        /// <summary>
        /// Concentration's contract uses the ppm_v1 path rather than the member name; it is the
        /// last member with metadata, at value 26.
        /// </summary>
        [TDimensionalityEnumInfo(Contract = "melremex:Dimensionality/ppm_v1/", DefaultSIUnit = "melremex:Unit/ppm_v1/", DefaultIPUnit = "melremex:Unit/ppm_v1/", DefaultControllerUnit = "melremex:Unit/ppm_v1/")]
        Concentration,
        /// <summary>
        /// From here on members carry no TDimensionalityEnumInfo, so no contract or default unit is
        /// declared for values 27 through 31.
        /// </summary>
        EvX_UT27,
        Dimensionless,
        DimensionlessWithCount,
        BOOLEAN,
        State,

        // Other names for the members above.
        units = None,
        NODIMENSION = None,
        NoDimension = None,
        none = None,
        temperature = Temperature,
        /// <summary>
        /// EvX_Bool and ABSOLUTENOCONV share value 1 with Temperature, so a switch or comparison on
        /// Dimensionality cannot tell them apart.
        /// </summary>
        EvX_Bool = Temperature,
        ABSOLUTENOCONV = Temperature,
        deltaTemperature = TemperatureDelta,
        OffsetTemperature = TemperatureDelta,
        EvX_Percent = TemperatureDelta,
        ENGDELTARELPERCENT = TemperatureDelta,
        thermalRate = ThermalRampRateByTime,
        temperatureSlope = ThermalRampRateByTemperature,
        pressure = PressureGaseous,
        staticPressure = PressureFluidic,
        ePressure = PressureFluidic,
        volFlowRate = FlowGaseous,
        volFlowRateMin = FlowFluidic,
        enthalpy = Enthalpy,
        mass = Mass,
        absoluteVolume = PowerElectrical,
        power = PowerCooling,
        powerPerArea = PowerHeating,
        energy = EnergyElectrical,
        energyKwh = EnergyCooling,
        energyPerArea = EnergyHeating,
        cost = Current,
        heatIndex = Voltage,
        activePower = ElectricalResistance,
        reactivePower = UnconvertedUnit,
        apparentPower = PressureGaseousDuct,
        /// <summary>
        /// Duct and apparentPower both resolve to PressureGaseousDuct (21); Building and
        /// fieldMagnetics resolve to PressureGaseousBuilding (22).
        /// </summary>
        Duct = PressureGaseousDuct,
        fieldMagnetics = PressureGaseousBuilding,
        Building = PressureGaseousBuilding,
        area = Area,
        accelation = Acceleration,
        pa = Percentage,
        PERCENT = Percentage,
        powerFactor = Concentration,
        /// <summary>
        /// DIMENSIONLESS is the only alias pointing past the attributed range, to Dimensionless
        /// (28).
        /// </summary>
        DIMENSIONLESS = Dimensionless
    }
}
