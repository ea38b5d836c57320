/*
 * Rewrites the range, limit, deadband and offset fields of a point's value from one unit to
 * another, for temperature, pressure and flow. ConvertValues matches the source and destination
 * contract strings to choose one conversion function, holds it as a DimensionConversionFunction
 * delegate, and then applies it to each listed constituent of the TSmartValue it was given,
 * changing that value in place. Pressure and flow conversions go through PerformConversion, which
 * multiplies by the base-unit size of the source and divides by that of the destination.
 * Temperature uses its own linear formulas. No field is written after construction, so one
 * instance can serve many conversions.
 */
using System;
using TObjectModel.TObjectMgr;

namespace OPSupport
{
    /// <summary>
    /// Converts the limit and range fields of a point's value between temperature units, between
    /// pressure units and between flow units. Each pressure conversion goes through pascals, and
    /// each flow conversion through cubic metres per second.
    /// </summary>
    internal class TDimensionConversion
    {
        /// <summary>
        /// Each pressure constant is the number of pascals in one of its unit. Pascal itself is 1
        /// and kilopascal is 1000.
        /// </summary>
        private const double m_inH2O = 249.08891;
        /// <summary>
        /// 1 inHg is 3386.388158 Pa. Dividing it by the mmHg constant gives about 25.4, so the inch
        /// and millimetre mercury columns stay consistent with each other.
        /// </summary>
        private const double m_inHg = 3386.388158;
        /// <summary>
        /// This is standard gravity times one millimetre of water, and 25.4 of these equal m_inH2O
        /// exactly.
        /// </summary>
        private const double m_mmH2O = 9.80665;
        private const double m_mmHg = 133.3223684;
        /// <summary>
        /// 1 ftH2O is 2989.06692 Pa, which is twelve times m_inH2O to within rounding.
        /// </summary>
        private const double m_ftH2O = 2989.06692;
        /// <summary>
        /// Pounds per square inch in pascals. For example, 14.5 psi is about 99974 Pa.
        /// </summary>
        private const double m_psi = 6894.757292;
        /// <summary>
        /// Ten thousand times standard gravity, since one square centimetre is a ten-thousandth of
        /// a square metre.
        /// </summary>
        private const double m_kgfperCm2 = 98066.5;
        /// <summary>
        /// Each flow constant is the number of cubic metres per second in one of its unit.
        /// </summary>
        private const double m_ft3PerMin = 0.028316846592 / 60;
        /// <summary>
        /// Each flow constant plays the same role as a pressure constant in PerformConversion, but
        /// with cubic metres per second as the base.
        /// </summary>
        private const double m_literPerSec = 0.001;
        /// <summary>
        /// 1 L/min is 0.001 / 60 ≈ 1.667e-5 m³/s, so 60 L/min equals 1 L/s up to rounding.
        /// </summary>
        private const double m_literPerMin = 0.001 / 60;
        private const double m_meter3PerSec = 1;
        /// <summary>
        /// Per-minute and per-hour units divide the per-second base by 60 and 3600.
        /// </summary>
        private const double m_meter3PerMin = 1.0 / 60;
        /// <summary>
        /// For example, 3600 m³/h gives 3600 * (1/3600) / 1 = 1 m³/s.
        /// </summary>
        private const double m_meter3PerHr = 1.0 / 3600;

        /// <summary>
        /// These are the only constituent tags that ConvertValues rewrites. Any other constituent
        /// of the value keeps its original number.
        /// </summary>
        string[] propertiesList =  { "minimumValue", "maximumValue", "covIncrement",
                "lowLimit", "highLimit", "deadband", "offset" };

        /// <summary>
        /// Nothing is set up here, because the constants and propertiesList are initialized with
        /// the instance.
        /// </summary>
        public TDimensionConversion()
        {
        }
        
        /// <summary>
        /// Picks a converter from the source and destination unit contracts, then rewrites the
        /// listed tags of tsValue in place. It returns the same instance it was given, not a copy.
        /// </summary>
        public TSmartValue ConvertValues(string srcDimension,string destDimension,TSmartValue tsValue)
        {
            // This stays null when the pair is not listed below, which makes the method throw
            // after the switch.
            DimensionConversionFunction conversionFunction = null;
            // The case labels are compared ordinally and case-sensitively. A null srcDimension
            // matches no case, so it reaches the null check below and throws "Invalid Conversion"
            // rather than NullReferenceException. A source equal to its destination, such as pa to
            // pa, and a pair from two different dimensions, such as pressure to flow, also match
            // no branch and throw.
            switch(srcDimension)
            {
                // Temperature cases ignore destDimension. A Fahrenheit source always converts to
                // Celsius, and a Celsius source always converts to Fahrenheit.
                case "melremex:Unit/degF_v1":
                    // Assigning a method group makes a delegate bound to this instance. Nothing
                    // runs until the loop over propertiesList calls it.
                    conversionFunction=Convert_dFarenheitTodCelsius;
                    break;
                case "melremex:Unit/degC_v1":
                    // For example, a highLimit of 50 °C becomes 122 °F.
                    conversionFunction=Convert_dCelsiusTodFarenheit;
                    break;
                // Pressure cases call destDimension.Equals, so a null destination throws
                // NullReferenceException here rather than "Invalid Conversion".
                case "melremex:Unit/inH2O_v1":
                    // String.Equals here is the ordinal comparison, so "melremex:Unit/INHG_v1" in
                    // different case would not match and the method would throw.
                    if (destDimension.Equals("melremex:Unit/inHg_v1"))
                    {
                        conversionFunction = Convert_inH2OToinHg;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmH2O_v1"))
                    {
                        conversionFunction = Convert_inH2OTommH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmHg_v1"))
                    {
                        conversionFunction = Convert_inH2OTommHg;
                    }
                    else if (destDimension.Equals("melremex:Unit/pa_v1"))
                    {
                        conversionFunction = Convert_inH2OTopa;
                    }
                    else if (destDimension.Equals("melremex:Unit/kPa_v1"))
                    {
                        conversionFunction = Convert_inH2OTokPa;
                    }
                    // If none of the five destinations matched, conversionFunction is still null
                    // when this break is reached.
                    break;
                // The inHg branch offers the same five destinations as inH2O, with inH2O taking
                // the place of inHg.
                case "melremex:Unit/inHg_v1":
                    if (destDimension.Equals("melremex:Unit/inH2O_v1"))
                    {
                        conversionFunction = Convert_inHgToinH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmH2O_v1"))
                    {
                        conversionFunction = Convert_inHgTommH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmHg_v1"))
                    {
                        conversionFunction = Convert_inHgTommHg;
                    }
                    else if (destDimension.Equals("melremex:Unit/pa_v1"))
                    {
                        conversionFunction = Convert_inHgTopa;
                    }
                    else if (destDimension.Equals("melremex:Unit/kPa_v1"))
                    {
                        conversionFunction = Convert_inHgTokPa;
                    }
                    break;
                case "melremex:Unit/mmH2O_v1":
                    if (destDimension.Equals("melremex:Unit/inHg_v1"))
                    {
                        conversionFunction = Convert_mmH2OToinHg;
                    }
                    else if (destDimension.Equals("melremex:Unit/inH2O_v1"))
                    {
                        conversionFunction = Convert_mmH2OToinH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmHg_v1"))
                    {
                        conversionFunction = Convert_mmH2OTommHg;
                    }
                    else if (destDimension.Equals("melremex:Unit/pa_v1"))
                    {
                        conversionFunction = Convert_mmH2OTopa;
                    }
                    else if (destDimension.Equals("melremex:Unit/kPa_v1"))
                    {
                        conversionFunction = Convert_mmH2OTokPa;
                    }
                    break;
                case "melremex:Unit/mmHg_v1":
                    if (destDimension.Equals("melremex:Unit/inH2O_v1"))
                    {
                        conversionFunction = Convert_mmHgToinH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmH2O_v1"))
                    {
                        conversionFunction = Convert_mmHgTommH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/inHg_v1"))
                    {
                        conversionFunction = Convert_mmHgToinHg;
                    }
                    else if (destDimension.Equals("melremex:Unit/pa_v1"))
                    {
                        conversionFunction = Convert_mmHgTopa;
                    }
                    else if (destDimension.Equals("melremex:Unit/kPa_v1"))
                    {
                        conversionFunction = Convert_mmHgTokPa;
                    }
                    break;
                // The pascal branch has two separate if-chains. The second chain only assigns when
                // the destination is ftH2O, psi or kgfPerCm2, none of which the first chain tests,
                // so neither chain overwrites the other.
                case "melremex:Unit/pa_v1":
                    if (destDimension.Equals("melremex:Unit/inHg_v1"))
                    {
                        conversionFunction = Convert_paToinHg;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmH2O_v1"))
                    {
                        conversionFunction = Convert_paTommH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmHg_v1"))
                    {
                        conversionFunction = Convert_paTommHg;
                    }
                    else if (destDimension.Equals("melremex:Unit/inH2O_v1"))
                    {
                        conversionFunction = Convert_paToinH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/kPa_v1"))
                    {
                        conversionFunction = Convert_paTokPa;
                    }
                    // This chain is not joined by else to the one above. When the first chain has
                    // matched, none of these three tests succeed and its choice stands.
                    if (destDimension.Equals("melremex:Unit/ftH2O_v1"))
                    {
                        // A source factor of 1 treats the input as pascals. For example,
                        // 2989.06692 Pa gives 1 ftH2O.
                        conversionFunction = v => PerformConversion(v, 1, m_ftH2O);
                    }
                    else if (destDimension.Equals("melremex:Unit/psi_v1"))
                    {
                        // For example, 6894.757292 Pa gives 1 psi.
                        conversionFunction = v => PerformConversion(v, 1, m_psi);
                    }
                    else if(destDimension.Equals("melremex:Unit/kgfPerCm2_v1"))
                    {
                        // For example, 98066.5 Pa gives 1 kgf/cm².
                        conversionFunction = v => PerformConversion(v, 1, m_kgfperCm2);
                    }
                    break;
                // The kilopascal branch reaches only the inH2O, mmH2O, mmHg, pa and inHg
                // destinations, so kPa to psi, ftH2O or kgfPerCm2 throws here.
                case "melremex:Unit/kPa_v1":
                    if (destDimension.Equals("melremex:Unit/inH2O_v1"))
                    {
                        conversionFunction = Convert_kPaToinH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmH2O_v1"))
                    {
                        conversionFunction = Convert_kPaTommH2O;
                    }
                    else if (destDimension.Equals("melremex:Unit/mmHg_v1"))
                    {
                        conversionFunction = Convert_kPaTommHg;
                    }
                    else if (destDimension.Equals("melremex:Unit/pa_v1"))
                    {
                        conversionFunction = Convert_kPaTopa;
                    }
                    else if (destDimension.Equals("melremex:Unit/inHg_v1"))
                    {
                        conversionFunction = Convert_kPaToinHg;
                    }
                    break;
                // psi converts only to ftH2O, kPa and kgfPerCm2. Any other destination, pascals
                // included, leaves conversionFunction null.
                case "melremex:Unit/psi_v1":
                    if(destDimension.Equals("melremex:Unit/ftH2O_v1"))
                    {
                    conversionFunction =Convert_psiToftH2O;
                    }
                        else if(destDimension.Equals("melremex:Unit/kPa_v1"))
                    {
                    conversionFunction =Convert_psiTokPa;
                    }
                      else if(destDimension.Equals("melremex:Unit/kgfPerCm2_v1"))
                    {
                        conversionFunction =Convert_psiTokgfPerCm2;
                    }
                     break;
                // ftH2O and kgfPerCm2 below follow the same three-destination pattern as psi.
                case "melremex:Unit/ftH2O_v1":
                    if(destDimension.Equals("melremex:Unit/psi_v1"))
                    {
                    conversionFunction =Convert_ftH2OTopsi;
                    }
                        else if(destDimension.Equals("melremex:Unit/kPa_v1"))
                    {
                    conversionFunction =Convert_ftH2OTokPa;
                    }
                    else if(destDimension.Equals("melremex:Unit/kgfPerCm2_v1"))
                    {
                        conversionFunction =Convert_ftH2OTokgfPerCm2;
                    }
                    break;
                case "melremex:Unit/kgfPerCm2_v1":
                    if(destDimension.Equals("melremex:Unit/ftH2O_v1"))
                    {
                    conversionFunction =Convert_kgfPerCm2ToftH2O;
                    }
                        else if(destDimension.Equals("melremex:Unit/kPa_v1"))
                    {
                    conversionFunction =Convert_kgfPerCm2TokPa;
                    }
                        else if(destDimension.Equals("melremex:Unit/psi_v1"))
                    {
                    conversionFunction =Convert_kgfPerCm2Topsi;
                    }
                    break;
                // Flow pairs use lambdas in place of named methods. Each lambda converts to
                // DimensionConversionFunction and captures only constants.
                case "melremex:Unit/ft3PerMin_v1":
                    if(destDimension.Equals("melremex:Unit/literPerSec_v1"))
                    {
                    // 1 ft³/min gives 0.028316846592 / 60 / 0.001 ≈ 0.47195 L/s.
                    conversionFunction = v => PerformConversion(v, m_ft3PerMin, m_literPerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/literPerMin_v1"))
                    {
                        // 1 ft³/min gives about 28.317 L/min, because the two per-minute divisions
                        // by 60 cancel.
                        conversionFunction = v => PerformConversion(v, m_ft3PerMin, m_literPerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerSec_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_ft3PerMin, m_meter3PerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_ft3PerMin, m_meter3PerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerHr_v1"))
                    {
                        // 1 ft³/min gives 0.028316846592 * 60 ≈ 1.699 m³/h.
                        conversionFunction = v => PerformConversion(v, m_ft3PerMin, m_meter3PerHr);
                    }
                    break;
                case "melremex:Unit/literPerSec_v1":
                    if(destDimension.Equals("melremex:Unit/ft3PerMin_v1"))
                    {
                    // 1 L/s gives 0.001 / (0.028316846592 / 60) ≈ 2.1189 ft³/min.
                    conversionFunction = v => PerformConversion(v, m_literPerSec, m_ft3PerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/literPerMin_v1"))
                    {
                        // 1 L/s gives 60 L/min, up to floating-point rounding from the 1/60
                        // factor.
                        conversionFunction = v => PerformConversion(v, m_literPerSec, m_literPerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerSec_v1"))
                    {
                        // 1 L/s gives 0.001 m³/s.
                        conversionFunction = v => PerformConversion(v, m_literPerSec, m_meter3PerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_literPerSec, m_meter3PerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerHr_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_literPerSec, m_meter3PerHr);
                    }
                    break;
                case "melremex:Unit/literPerMin_v1":
                    if(destDimension.Equals("melremex:Unit/literPerSec_v1"))
                    {
                    // 60 L/min gives about 1 L/s.
                    conversionFunction = v => PerformConversion(v, m_literPerMin, m_literPerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/ft3PerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_literPerMin, m_ft3PerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerSec_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_literPerMin, m_meter3PerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_literPerMin, m_meter3PerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerHr_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_literPerMin, m_meter3PerHr);
                    }
                    break;
                case "melremex:Unit/meter3PerSec_v1":
                    if(destDimension.Equals("melremex:Unit/literPerSec_v1"))
                    {
                    // 1 m³/s gives 1000 L/s.
                    conversionFunction = v => PerformConversion(v, m_meter3PerSec, m_literPerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/literPerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_meter3PerSec, m_literPerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/ft3PerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_meter3PerSec, m_ft3PerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerMin_v1"))
                    {
                        // 1 m³/s gives 60 m³/min.
                        conversionFunction = v => PerformConversion(v, m_meter3PerSec, m_meter3PerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerHr_v1"))
                    {
                        // 1 m³/s gives 3600 m³/h.
                        conversionFunction = v => PerformConversion(v, m_meter3PerSec, m_meter3PerHr);
                    }
                    break;
                case "melremex:Unit/meter3PerMin_v1":
                    if(destDimension.Equals("melremex:Unit/literPerSec_v1"))
                    {
                    conversionFunction = v => PerformConversion(v, m_meter3PerMin, m_literPerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/literPerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_meter3PerMin, m_literPerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerSec_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_meter3PerMin, m_meter3PerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/ft3PerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_meter3PerMin, m_ft3PerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerHr_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_meter3PerMin, m_meter3PerHr);
                    }
                    break;
                case "melremex:Unit/meter3PerHr_v1":
                    if(destDimension.Equals("melremex:Unit/literPerSec_v1"))
                    {
                    conversionFunction = v => PerformConversion(v, m_meter3PerHr, m_literPerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/literPerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_meter3PerHr, m_literPerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerSec_v1"))
                    {
                        // 3600 m³/h gives 1 m³/s.
                        conversionFunction = v => PerformConversion(v, m_meter3PerHr, m_meter3PerSec);
                    }
                    else if (destDimension.Equals("melremex:Unit/meter3PerMin_v1"))
                    {
                        conversionFunction = v => PerformConversion(v, m_meter3PerHr, m_meter3PerMin);
                    }
                    else if (destDimension.Equals("melremex:Unit/ft3PerMin_v1"))
                    {
                        // 1 m³/h gives (1/3600) / (0.028316846592 / 60) ≈ 0.5886 ft³/min.
                        conversionFunction = v => PerformConversion(v, m_meter3PerHr, m_ft3PerMin);
                    }
                    break;
            }
            // An unknown source, or a destination not paired with it, ends here. No tag has been
            // changed at that point.
            if (conversionFunction == null)
                throw new Exception("Invalid Conversion");
            // Tags missing from the value are skipped, so a value with none of them comes back
            // unchanged.
            foreach (String tagName in propertiesList)
            {
                // The Contains check comes first, so the indexer below is only used for tags the
                // value really has.
                if (tsValue.ConstituantSmartValues.Contains(tagName))
                {
                    // The unboxing cast needs the constituent to hold a boxed double. Any other
                    // numeric type throws InvalidCastException.
                    double value = (Double)tsValue.ConstituantSmartValues[tagName].GetValue();
                    // Each present tag is read, converted and written back once. Calling
                    // ConvertValues twice on the same value converts it twice. If a later tag
                    // throws, the tags before it in propertiesList have already been rewritten.
                    tsValue.ConstituantSmartValues[tagName].SetValue(conversionFunction(value));
                }
            }
            // Returning the argument lets a caller chain the call, but the caller's own reference
            // already sees every change.
            return tsValue;
        }
        /// <summary>
        /// 0.555555556 approximates 5/9. For example, 212 °F gives 0.555555556 * 180 = 100.0000001
        /// °C, so results carry a tiny rounding error.
        /// </summary>
        public double Convert_dFarenheitTodCelsius(double objValue)
        {
            // Subtracting 32 first moves the zero point, so 32 °F gives 0 °C. The same rounding
            // shows at -40 °F, which gives -40.000000032 °C.
            return 0.5555555560 * (objValue - 32);
        }
        /// <summary>
        /// Exact inverse of the 5/9 formula. For example, 100 °C gives 1.8 * 100 + 32 = 212 °F.
        /// </summary>
        public double Convert_dCelsiusTodFarenheit(double objValue)
        {
            // -40 °C gives -40 °F, the point where the two scales meet.
            return 1.8 * objValue + 32;
        }
        /// <summary>
        /// 1 inH2O gives 249.08891 / 3386.388158 ≈ 0.07356 inHg.
        /// </summary>
        public double Convert_inH2OToinHg(double objValue)
        {
            return PerformConversion(objValue,m_inH2O,m_inHg);
        }
        public double Convert_inH2OTommH2O(double objValue)
        {
            // 1 inH2O gives 249.08891 / 9.80665 = 25.4 mmH2O.
            return PerformConversion(objValue, m_inH2O, m_mmH2O);
        }
        public double Convert_inH2OTommHg(double objValue)
        {
            // 1 inH2O gives 249.08891 / 133.3223684 ≈ 1.868 mmHg.
            return PerformConversion(objValue, m_inH2O, m_mmHg);
        }
        /// <summary>
        /// A divisor of 1 leaves the value in pascals. For example, 1 inH2O gives 249.08891 Pa.
        /// </summary>
        public double Convert_inH2OTopa(double objValue)
        {
            return PerformConversion(objValue, m_inH2O, 1);
        }
        /// <summary>
        /// Dividing by 1000 turns pascals into kilopascals. For example, 1 inH2O gives about 0.2491
        /// kPa.
        /// </summary>
        public double Convert_inH2OTokPa(double objValue)
        {
            return PerformConversion(objValue, m_inH2O, 1000);
        }
        public double Convert_inHgToinH2O(double objValue)
        {
            // 1 inHg gives 3386.388158 / 249.08891 ≈ 13.595 inH2O.
            return PerformConversion(objValue, m_inHg, m_inH2O);
        }
        public double Convert_inHgTommH2O(double objValue)
        {
            // 1 inHg gives 3386.388158 / 9.80665 ≈ 345.3 mmH2O.
            return PerformConversion(objValue, m_inHg, m_mmH2O);
        }
        public double Convert_inHgTommHg(double objValue)
        {
            // 1 inHg gives 3386.388158 / 133.3223684 ≈ 25.4 mmHg.
            return PerformConversion(objValue, m_inHg, m_mmHg);
        }
        public double Convert_inHgTopa(double objValue)
        {
            // 1 inHg gives 3386.388158 Pa.
            return PerformConversion(objValue, m_inHg, 1);
        }
        public double Convert_inHgTokPa(double objValue)
        {
            // 1 inHg gives about 3.386 kPa.
            return PerformConversion(objValue, m_inHg, 1000);
        }
        public double Convert_mmH2OToinHg(double objValue)
        {
            // 1 mmH2O gives 9.80665 / 3386.388158 ≈ 0.002896 inHg.
            return PerformConversion(objValue, m_mmH2O, m_inHg);
        }
        public double Convert_mmH2OToinH2O(double objValue)
        {
            // 1 mmH2O gives 1 / 25.4 ≈ 0.03937 inH2O.
            return PerformConversion(objValue, m_mmH2O, m_inH2O);
        }
        public double Convert_mmH2OTommHg(double objValue)
        {
            // 1 mmH2O gives 9.80665 / 133.3223684 ≈ 0.07356 mmHg.
            return PerformConversion(objValue, m_mmH2O, m_mmHg);
        }
        public double Convert_mmH2OTopa(double objValue)
        {
            return PerformConversion(objValue, m_mmH2O, 1);
        }
        public double Convert_mmH2OTokPa(double objValue)
        {
            // 1 mmH2O gives 0.00980665 kPa.
            return PerformConversion(objValue, m_mmH2O, 1000);
        }
        public double Convert_mmHgToinH2O(double objValue)
        {
            // 1 mmHg gives 133.3223684 / 249.08891 ≈ 0.5352 inH2O.
            return PerformConversion(objValue, m_mmHg, m_inH2O);
        }
        public double Convert_mmHgTommH2O(double objValue)
        {
            // 1 mmHg gives about 13.595 mmH2O, the same ratio as inHg to inH2O.
            return PerformConversion(objValue, m_mmHg, m_mmH2O);
        }
        public double Convert_mmHgToinHg(double objValue)
        {
            return PerformConversion(objValue, m_mmHg, m_inHg);
        }
        public double Convert_mmHgTopa(double objValue)
        {
            // 1 mmHg gives 133.3223684 Pa.
            return PerformConversion(objValue, m_mmHg, 1);
        }
        public double Convert_mmHgTokPa(double objValue)
        {
            return PerformConversion(objValue, m_mmHg, 1000);
        }
        public double Convert_paToinHg(double objValue)
        {
            // The source factor 1 means the input is already in pascals. 3386.388158 Pa gives 1
            // inHg.
            return PerformConversion(objValue, 1, m_inHg);
        }
        public double Convert_paTommH2O(double objValue)
        {
            return PerformConversion(objValue, 1, m_mmH2O);
        }
        public double Convert_paTommHg(double objValue)
        {
            return PerformConversion(objValue, 1, m_mmHg);
        }
        public double Convert_paToinH2O(double objValue)
        {
            // 249.08891 Pa gives 1 inH2O.
            return PerformConversion(objValue, 1, m_inH2O);
        }
        /// <summary>
        /// 1500 Pa gives 1500 * 1 / 1000 = 1.5 kPa.
        /// </summary>
        public double Convert_paTokPa(double objValue)
        {
            return PerformConversion(objValue, 1, 1000);
        }
        /// <summary>
        /// The source factor 1000 first turns kilopascals into pascals. For example, 1 kPa gives
        /// 1000 / 249.08891 ≈ 4.015 inH2O.
        /// </summary>
        public double Convert_kPaToinH2O(double objValue)
        {
            return PerformConversion(objValue, 1000, m_inH2O);
        }
        public double Convert_kPaTommH2O(double objValue)
        {
            // 1 kPa gives 1000 / 9.80665 ≈ 101.97 mmH2O.
            return PerformConversion(objValue, 1000, m_mmH2O);
        }
        public double Convert_kPaTommHg(double objValue)
        {
            // 1 kPa gives 1000 / 133.3223684 ≈ 7.5006 mmHg.
            return PerformConversion(objValue, 1000, m_mmHg);
        }
        public double Convert_kPaTopa(double objValue)
        {
            // 5 kPa gives 5000 / 1 = 5000 Pa.
            return PerformConversion(objValue, 1000, 1);
        }
        public double Convert_kPaToinHg(double objValue)
        {
            // 1 kPa gives 1000 / 3386.388158 ≈ 0.2953 inHg.
            return PerformConversion(objValue, 1000, m_inHg);
        }
        /// <summary>
        /// 100 kPa gives 100000 / 6894.757292 ≈ 14.50 psi.
        /// </summary>
        public double Convert_kPaTopsi(double objValue)
        {
            return PerformConversion(objValue, 1000, m_psi);
        }
         public double Convert_kPaToftH2O(double objValue)
        {
            // 1 kPa gives 1000 / 2989.06692 ≈ 0.3346 ftH2O.
            return PerformConversion(objValue, 1000, m_ftH2O);
        }
        public double Convert_kPaTokgfPerCm2(double objValue)
        {
            // 100 kPa gives 100000 / 98066.5 ≈ 1.0197 kgf/cm².
            return PerformConversion(objValue, 1000, m_kgfperCm2);
        }
        /// <summary>
        /// 1 psi gives 6894.757292 / 2989.06692 ≈ 2.307 ftH2O.
        /// </summary>
        public double Convert_psiToftH2O(double objValue)
        {
            return PerformConversion(objValue,m_psi,m_ftH2O);
        }
         public double Convert_psiTokPa(double objValue)
        {
            // 1 psi gives 6.894757292 kPa.
            return PerformConversion(objValue,m_psi,1000);
        }
        public double Convert_psiTokgfPerCm2(double objValue)
        {
            // 1 psi gives 6894.757292 / 98066.5 ≈ 0.07031 kgf/cm².
            return PerformConversion(objValue,m_psi,m_kgfperCm2);
        }
        public double Convert_ftH2OTopsi(double objValue)
        {
            // 1 ftH2O gives 2989.06692 / 6894.757292 ≈ 0.4335 psi.
            return PerformConversion(objValue,m_ftH2O,m_psi);
        }
        public double Convert_ftH2OTokPa(double objValue)
        {
            // 1 ftH2O gives about 2.989 kPa.
            return PerformConversion(objValue,m_ftH2O,1000);
        }
        public double Convert_ftH2OTokgfPerCm2(double objValue)
        {
            // 1 ftH2O gives 2989.06692 / 98066.5 ≈ 0.03048 kgf/cm².
            return PerformConversion(objValue,m_ftH2O,m_kgfperCm2);
        }
        public double Convert_kgfPerCm2ToftH2O(double objValue)
        {
            // 1 kgf/cm² gives 98066.5 / 2989.06692 ≈ 32.81 ftH2O.
            return PerformConversion(objValue,m_kgfperCm2,m_ftH2O);
        }
        public double Convert_kgfPerCm2TokPa(double objValue)
        {
            // 1 kgf/cm² gives 98.0665 kPa.
            return PerformConversion(objValue, m_kgfperCm2, 1000);
        }
        public double Convert_kgfPerCm2Topsi(double objValue)
        {
            // 1 kgf/cm² gives 98066.5 / 6894.757292 ≈ 14.223 psi.
            return PerformConversion(objValue, m_kgfperCm2, m_psi);
        }
        /// <summary>
        /// The result is value * pascals-per-source-unit / pascals-per-destination-unit. For
        /// example, 2 inHg to kPa gives 2 * 3386.388158 / 1000 ≈ 6.773. A zero input stays zero,
        /// and the divisor is never zero because all constants are positive.
        /// </summary>
        private double PerformConversion(double actualVale, double srcValue, double destValue)
        {
            // Multiplying before dividing keeps whole-number factor pairs exact. For example, 5
            // with factors 1000 and 1 gives exactly 5000. NaN and infinite inputs pass through as
            // NaN and infinity by the usual double rules.
            return (actualVale * srcValue)/destValue;
        }
        /// <summary>
        /// This is the signature shared by every Convert_ method so that ConvertValues can pick one
        /// as a delegate.
        /// </summary>
        public delegate double DimensionConversionFunction(double tsValue);
    }
}
