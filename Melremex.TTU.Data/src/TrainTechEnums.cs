/*
 * Attaches a display string to enum members and looks that string up again for any enum value. It
 * also declares the enums used to show unit configuration point values, and every one of their
 * members carries such a string. A caller passes an enum value to GetDescription, either directly
 * or through the TEnumDescription forwarder. GetAttributes then walks the enum type's public
 * static fields by reflection and returns the attributes of the first field that carries one and
 * equals the value. GetDescription returns that attribute's Text, or the value's ToString() when
 * nothing matched. Nothing is cached, so each lookup reflects afresh, and matching is by value, so
 * the order of members in source has no effect.
 */
using System;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// A Text Attribute for Enumerations.  This allows us to provide alternate text for items
    /// that is not provided by the actual enumeration.  Since enummerations do not allow for
    /// a space within a value, for example the enum "Pippin Tube" would be illegal (only the
    /// first part "Pippin" would be used). By providing an Alternate Text attribute, we can
    /// place a space in the value of the enumeration text that can be used for display.
    /// Other uses for this attribute are for localization of the text of enumerations.  An
    /// appropriate Text Attribute value may be specified, and then the GetDescription() method
    /// may be used to look up the localized value for various languages.
    /// </summary>
    public sealed class TEnumDescriptionAttribute : Attribute
    {
        /// <summary>
        /// Set only by the constructor, since Text has no setter. A null passed in is stored as is,
        /// and GetDescription then returns null for that member rather than falling back to the
        /// member name.
        /// </summary>
        private string _text;

        /// <summary>
        /// Returns the Text specified in the constructor of the attribute
        /// </summary>
        public string Text
        {
            // Read-only. Reflection builds attribute instances from the constant argument compiled
            // onto the member, so the text changes only by editing that attribute argument.
            get
            {
                return _text;
            }
        }

        /// <summary>
        /// Create Enumeration item tagged with a Text Attribute
        /// </summary>
        /// <param name="text">Text to use in lieu of actual Enumeration value</param>
        /// <example>
        /// <code>
        /// enum RouteType 
        /// {
        ///     [TEnumDescription("LT Distance Bucket Route")]
        ///     LongTermDistanceBucket,
        ///     
        ///     [TEnumDescription("Transition Leg Bucket Route")]
        ///     TransitionLegBucket,
        ///     Rail
        /// }
        /// </code>
        /// </example>
        public TEnumDescriptionAttribute(string text)
        {
            // Attribute arguments must be compile-time constants, so every text is fixed at build
            // time. No check is made on the value, so whatever string is given is later returned
            // word for word by GetDescription.
            _text = text;
        }

        /// <summary>
        /// Convenience method for using the text attributes.
        /// </summary>
        /// <param name="en">Element that is tagged with the text attribute</param>
        /// <returns>Text specified in the constructor for the attribute</returns>
        /// <example>
        /// <code>
        /// String description = TEnumDescription.GetDescription(hideDisableSetting);
        /// </code>
        /// </example>
        public static string GetDescription(Enum en)
        {
            // Every member spelling of the value is searched, so a value named several ways finds
            // the description whichever spelling carries it. Only the first TEnumDescription found
            // is used. Inherited attributes are not searched.
            object[] attrs = GetAttributes(en, typeof(TEnumDescriptionAttribute));

            // Only the first element is read. The class declares no AttributeUsage, so
            // AllowMultiple keeps its default of false and a member can carry at most one of these
            // attributes; a match therefore holds exactly one element.
            if (attrs.Length > 0)
                return ((TEnumDescriptionAttribute)attrs[0]).Text;

            // Fallback when no tagged member has this value. A defined but untagged member gives
            // its name, and a number with no member gives its digits: (CabinetStyle)12 returns
            // "12", and default(CoolType), which is 0, returns "0". A null argument never gets
            // this far, because GetAttributes calls en.GetType() first and throws
            // NullReferenceException.
            return en.ToString();
        }

        /// <summary>
        /// The attributes of the given type on the first member spelling of the value that has
        /// them; empty when none has.
        /// </summary>
        internal static object[] GetAttributes(Enum en, Type attrType)
        {
            // Public | Static selects only the named members of the enum; the hidden value__
            // backing field is an instance field and is left out. When two spellings of one value
            // both carry text, the order in which GetFields yields them decides which one wins.
            foreach (System.Reflection.FieldInfo field in en.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                // Each call builds fresh attribute instances, so changing a returned object never
                // alters a member's text. TEnumDescriptionAttribute is sealed, so filtering on it
                // matches exactly that type.
                object[] attrs = field.GetCustomAttributes(attrType, false);
                // Attributes are tested before the value, so an untagged field is skipped even if
                // its value matches. Enum.Equals compares both type and number, so a value of
                // another enum type never matches. Example: for CoolType.Stage1DX (7), the field
                // Stage1DX yields one attribute and GetValue(null) returns a boxed CoolType 7, so
                // that array is returned.
                if (attrs.Length > 0 && en.Equals(field.GetValue(null)))
                    return attrs;
            }
            // Returns a new empty array rather than null, so GetDescription can test Length
            // without a null check. This is also the result for any number that no tagged member
            // holds.
            return new object[0];
        }
    }

    /// <summary>Callers' name for <see cref="TEnumDescriptionAttribute.GetDescription"/>.</summary>
    public static class TEnumDescription { public static string GetDescription(Enum en) => TEnumDescriptionAttribute.GetDescription(en); }

    #region PointDisplayValues
    /// <summary>
    /// Holds the enumerations used to display unit configuration point values
    /// </summary>
    public class PointDisplayValues
    {
        #region CabinetStyle
        /// <summary>
        /// Cabinet Style for a MTM/IntelliPAK/Voyager/Voyager4 Unit
        /// </summary>
        public enum CabinetStyle // Mtm-iPAK-Voyager-Voyager4
        {
            /// <summary>
            /// The short name [TEnumDescription(...)] binds to TEnumDescriptionAttribute by C#'s
            /// attribute-suffix rule. The static class named TEnumDescription does not derive from
            /// Attribute, so it is not a candidate; making it derive from Attribute would make
            /// every such usage ambiguous. In the enums below, no two members share a value, so
            /// each value has one spelling. GetDescription returns the string exactly as written,
            /// for example Heat1Cool1VerticalConcealed (1) gives "s100180".
            /// </summary>
            [TEnumDescription("s100180")]
            Heat1Cool1VerticalConcealed = 1,
            [TEnumDescription("s100181")]
            HeatPumpVerticalStandardEfficiency = 2,
            [TEnumDescription("s100182")]
            BlowerCoilVerticalConcealed = 3,
            [TEnumDescription("s100183")]
            UnitVentVerticalConcealed = 4,
            [TEnumDescription("s100184")]
            FanCoilVerticalConcealed = 5,
            [TEnumDescription("s100185")]
            RooftopVoyagerPrecedent = 6,
            [TEnumDescription("s100186")]
            AirHandlingUnitModularClimateChanger = 7,
            [TEnumDescription("s100187")]
            VerticalSelfContainedSignature = 8,
            [TEnumDescription("s100188")]
            Unitary2Heat2Cool = 9,
            [TEnumDescription("s100189")]
            VAVSpaceTempController = 10,
            [TEnumDescription("s100190")]
            VerticalConcealed = 11,

            /// <summary>
            /// Values come in twelve blocks whose first values are 16 apart: 1, 17, 33 and so on up
            /// to 177. Within a block the offset from its first value runs from 0 to at most 10.
            /// Numbers between blocks, such as 12–16 or 28–32, have no member, so GetDescription
            /// returns their digits.
            /// </summary>
            [TEnumDescription("s100191")]
            Heat1Cool1VerticalCabinet = 17,
            [TEnumDescription("s100192")]
            HeatPumpVerticalHighEfficiency = 18,
            [TEnumDescription("s100193")]
            BlowerCoilVerticalCabinet = 19,
            [TEnumDescription("s100194")]
            UnitVentVerticalCabinet = 20,
            [TEnumDescription("s100195")]
            FanCoilVerticalCabinet = 21,
            [TEnumDescription("s100196")]
            RooftopVoyagerCommercial = 22,
            [TEnumDescription("s100197")]
            AirHandlingUnitTSeriesClimateChanger = 23,
            [TEnumDescription("s100198")]
            VerticalSelfContainedModular = 24,
            [TEnumDescription("s100199")]
            Unitary2CompressorHeatPump = 25,
            [TEnumDescription("s100200")]
            VAVVentilationFlowController = 26,
            [TEnumDescription("s100201")]
            VerticalCabinet = 27,

            [TEnumDescription("s100202")]
            Heat1Cool1HorizontalConcealed = 33,
            [TEnumDescription("s100203")]
            HeatPumpHorizontalStandardEfficiency = 34,
            [TEnumDescription("s100204")]
            BlowerCoilHorizontalConcealed = 35,
            [TEnumDescription("s100205")]
            UnitVentHorizontalConcealed = 36,
            [TEnumDescription("s100206")]
            FanCoilHorizontalConcealed = 37,
            [TEnumDescription("s100207")]
            RooftopIntellipakRooftop = 38,
            [TEnumDescription("s100208")]
            AirHandlingUnitLowPressureClimateChanger = 39,
            /// <summary>
            /// Blocks also have holes inside them. For example, 40 has no member here, nor do 55–58
            /// or 72–74 further down, so only the listed numbers get text.
            /// </summary>
            [TEnumDescription("s100209")]
            Unitary4Cool = 41,
            [TEnumDescription("s100210")]
            VAVFlowTracking = 42,
            [TEnumDescription("s100211")]
            HorizontalConcealed = 43,

            [TEnumDescription("s100212")]
            Heat1Cool1HorizontalCabinet = 49,
            [TEnumDescription("s100213")]
            HeatPumpHorizontalHighEfficiency = 50,
            [TEnumDescription("s100214")]
            BlowerCoilHorizontalCabinet = 51,
            [TEnumDescription("s100215")]
            UnitVentHorizontalCabinet = 52,
            [TEnumDescription("s100216")]
            FanCoilHorizontalCabinet = 53,
            [TEnumDescription("s100217")]
            RooftopIntellipakAirHandler = 54,
            [TEnumDescription("s100218")]
            HorizontalCabinet = 59,

            [TEnumDescription("s100219")]
            Heat1Cool1HorizontalRecessed = 65,
            [TEnumDescription("s100220")]
            HeatPumpConsole = 66,
            [TEnumDescription("s100221")]
            BlowerCoilHorizontalRecessed = 67,
            [TEnumDescription("s100222")]
            UnitVentHorizontalRecessed = 68,
            [TEnumDescription("s100223")]
            FanCoilHorizontalRecessed69 = 69,
            [TEnumDescription("s100224")]
            RooftopIntellipakFAU = 70,
            [TEnumDescription("s100225")]
            Cassette = 71,
            [TEnumDescription("s100226")]
            FanCoilHorizontalRecessed75 = 75,

            [TEnumDescription("s100227")]
            Heat1Cool1VerticalWallHung = 81,
            [TEnumDescription("s100228")]
            HeatPumpRooftop = 82,
            [TEnumDescription("s100229")]
            BlowerCoilVerticalWallHung = 83,
            [TEnumDescription("s100230")]
            UnitVentVerticalWallHung = 84,
            [TEnumDescription("s100231")]
            FanCoilVerticalWallHung85 = 85,
            [TEnumDescription("s100232")]
            FanCoilVerticalWallHung91 = 91,

            [TEnumDescription("s100233")]
            Heat1Cool1VerticalRecessed = 97,
            [TEnumDescription("s100234")]
            HeatPumpWaterSourceUnitVentilator = 98,
            [TEnumDescription("s100235")]
            BlowerCoilVerticalRecessed = 99,
            [TEnumDescription("s100236")]
            UnitVentVerticalRecessed = 100,
            [TEnumDescription("s100237")]
            FanCoilVerticalRecessed101 = 101,
            [TEnumDescription("s100238")]
            FanCoilVerticalRecessed107 = 107,

            [TEnumDescription("s100239")]
            Heat1Cool1VerticalSlopeTop = 113,
            [TEnumDescription("s100240")]
            HeatPumpVerticalStack = 114,
            [TEnumDescription("s100241")]
            BlowerCoilVerticalSlopeTop = 115,
            [TEnumDescription("s100242")]
            UnitVentVerticalSlopeTop = 116,
            [TEnumDescription("s100243")]
            FanCoilVerticalSlopeTop117 = 117,
            [TEnumDescription("s100244")]
            FanCoilVerticalSlopeTop123 = 123,

            /// <summary>
            /// From 129 on, no block has a member one past its first value: 130, 146, 162 and 178
            /// are all missing, so casting any of them describes as the bare number.
            /// </summary>
            [TEnumDescription("s100245")]
            Heat1Cool1InvertedVerticalCabinet = 129,
            [TEnumDescription("s100246")]
            BlowerCoilInvertedVerticalCabinet = 131,
            [TEnumDescription("s100247")]
            UnitVentInvertedVerticalCabinet = 132,
            [TEnumDescription("s100248")]
            FanCoilInvertedVerticalCabinet133 = 133,
            [TEnumDescription("s100249")]
            FanCoilInvertedVerticalCabinet139 = 139,

            [TEnumDescription("s100250")]
            Heat1Cool1InvertedVerticalRecessed = 145,
            [TEnumDescription("s100251")]
            BlowerCoilInvertedVerticalRecessed = 147,
            [TEnumDescription("s100252")]
            UnitVentInvertedVerticalRecessed = 148,
            [TEnumDescription("s100253")]
            FanCoilInvertedVerticalRecessed = 149,
            [TEnumDescription("s100254")]
            FanCoilInvertedVerticalRecessed155 = 155,

            [TEnumDescription("s100255")]
            Heat1Cool1VerticalLowBoy = 161,
            [TEnumDescription("s100256")]
            BlowerCoilVerticalLowBoy = 163,
            [TEnumDescription("s100257")]
            UnitVentVerticalLowBoy = 164,
            [TEnumDescription("s100258")]
            FanCoilVerticalLowBoy167 = 165,
            [TEnumDescription("s100259")]
            FanCoilVerticalLowBoy171 = 171,

            [TEnumDescription("s100260")]
            Heat1Cool1VerticalConcealedLowBoy = 177,
            [TEnumDescription("s100261")]
            BlowerCoilVerticalConcealedLowBoy = 179,
            [TEnumDescription("s100262")]
            UnitVentVerticalConcealedLowBoy = 180,
            [TEnumDescription("s100263")]
            FanCoilVerticalConcealedLowBoy181 = 181,
            /// <summary>
            /// 187 is the highest value in CabinetStyle. The underlying type is int, so a larger
            /// number still casts without error but falls back to its digits in GetDescription.
            /// </summary>
            [TEnumDescription("s100264")]
            FanCoilVerticalConcealedLowBoy187 = 187
        }
        #endregion

        #region CoolType
        /// <summary>
        /// Cool Type for a MTM/IntelliPAK/Voyager/Voyager4 Unit
        /// </summary>
        public enum CoolType // Mtm-iPAK-Voyager-Voyager4
        {
            /// <summary>
            /// CoolType covers 1 to 49 with no gap, because the NotUsed members fill the holes and
            /// are tagged like the rest. Any number from 1 to 49 therefore gets text, while 0, the
            /// default value, and anything above 49 describe as digits.
            /// </summary>
            [TEnumDescription("s100291")]
            None = 1,
            [TEnumDescription("s100292")]
            ModulatingColdWater = 2,
            [TEnumDescription("s100293")]
            BinaryColdWater = 3,
            /// <summary>
            /// NotUsed members are full enum members: Enum.IsDefined accepts their values, and
            /// Enum.GetValues and Enum.GetNames include them like any other member.
            /// </summary>
            [TEnumDescription("s100294")]
            NotUsed4 = 4,
            [TEnumDescription("s100295")]
            NotUsed5 = 5,
            [TEnumDescription("s100296")]
            ModulatingDX = 6,
            [TEnumDescription("s100297")]
            Stage1DX = 7,
            [TEnumDescription("s100298")]
            Stage2DX = 8,
            [TEnumDescription("s100299")]
            Stage3DX = 9,
            [TEnumDescription("s100300")]
            Stage4DX = 10,
            [TEnumDescription("s100301")]
            Stage5DX = 11,
            [TEnumDescription("s100302")]
            Stage6DX = 12,
            [TEnumDescription("s100303")]
            NotUsed13 = 13,
            [TEnumDescription("s100304")]
            NotUsed14 = 14,
            [TEnumDescription("s100305")]
            NotUsed15 = 15,
            [TEnumDescription("s100306")]
            NotUsed16 = 16,
            [TEnumDescription("s100307")]
            NotUsed17 = 17,
            [TEnumDescription("s100308")]
            ModulatingAir = 18,
            [TEnumDescription("s100309")]
            NotUsed19 = 19,
            [TEnumDescription("s100310")]
            NotUsed20 = 20,
            [TEnumDescription("s100311")]
            NotUsed21 = 21,
            [TEnumDescription("s100312")]
            NotUsed22 = 22,
            [TEnumDescription("s100313")]
            WildCoil = 23,

            [TEnumDescription("s100314")]
            FaceBypassWildColdWater = 24,
            [TEnumDescription("s100315")]
            NotUsed25 = 25,
            [TEnumDescription("s100316")]
            FaceBypassModulatingColdWater = 26,
            [TEnumDescription("s100317")]
            NotUsed27 = 27,
            [TEnumDescription("s100318")]
            FaceBypassBinaryColdWater = 28,
            [TEnumDescription("s100319")]
            NotUsed29 = 29,
            [TEnumDescription("s100320")]
            NotUsed30 = 30,
            [TEnumDescription("s100321")]
            NotUsed31 = 31,
            [TEnumDescription("s100322")]
            NotUsed32 = 32,

            /// <summary>
            /// Values 33 to 49 continue the same unbroken run, so the range check implied above
            /// still holds after the relay-count members.
            /// </summary>
            [TEnumDescription("s100323")]
            Stage2AirCooledDX1Circuit2ComprRelays = 33,
            [TEnumDescription("s100324")]
            Stage2AirCooledDX2Circuit2ComprRelays = 34,
            [TEnumDescription("s100325")]
            Stage3AirCooledDX2Circuit1ComprRelays = 35,
            [TEnumDescription("s100326")]
            Stage3AirCooledDX2Circuit2ComprRelays = 36,
            [TEnumDescription("s100327")]
            Stage2WaterCooledDX1Circuit2ComprRelays = 37,
            [TEnumDescription("s100328")]
            Stage2WaterCooledDX2Circuit2ComprRelays = 38,
            [TEnumDescription("s100329")]
            Stage3WaterCooledDX1Circuit2ComprRelays = 39,
            [TEnumDescription("s100330")]
            Stage3WaterCooledDX2Circuit2ComprRelays = 40,
            [TEnumDescription("s100331")]
            Stage3AirCooledDX2Circuit3ComprRelays = 41,
            [TEnumDescription("s100332")]
            Stage4AirCooledDX2Circuit3ComprRelays = 42,
            [TEnumDescription("s100333")]
            Stage3WaterCooledDX2Circuit3ComprRelays = 43,
            [TEnumDescription("s100334")]
            Stage4WaterCooledDX2Circuit3ComprRelays = 44,
            [TEnumDescription("s100335")]
            Stage3WaterCooledDX3Circuit3ComprRelays = 45,
            [TEnumDescription("s100336")]
            Stage4WaterCooledDX3Circuit3ComprRelays = 46,
            [TEnumDescription("s100337")]
            Stage4AirCooledDX2Circuit4ComprRelays = 47,
            [TEnumDescription("s100338")]
            Stage4WaterCooledDX2Circuit4ComprRelays = 48,
            [TEnumDescription("s100339")]
            Stage4WaterCooledDX4Circuit4ComprRelays = 49
        }
        #endregion

        #region EconomizerType
        /// <summary>
        /// Economizer Type for a MTM/IntelliPAK/Voyager/Voyager4 Unit
        /// </summary>
        public enum EconomizerType // Mtm-iPAK-Voyager-Voyager4
        {
            /// <summary>
            /// EconomizerType covers 1 to 10 without a gap. Its default value 0 has no member, so
            /// an unset value describes as "0".
            /// </summary>
            [TEnumDescription("s100418")]
            None = 1,
            [TEnumDescription("s100419")]
            Position2Ventilation = 2,
            [TEnumDescription("s100420")]
            ModulationEconomizer = 3,
            [TEnumDescription("s100421")]
            Position2VentilationWatersideEconomizer = 4,
            [TEnumDescription("s100422")]
            WatersideEconomizer = 5,
            [TEnumDescription("s100423")]
            AirsideWatersideEconomizer = 6,
            [TEnumDescription("s100424")]
            TRAQDamper = 7,
            [TEnumDescription("s100425")]
            AirsideEconomizerandTRAQDamperSensor = 8,
            [TEnumDescription("s100426")]
            WatersideEconomizerandTRAQDamperSensor = 9,
            [TEnumDescription("s100427")]
            AirsideWatersideEconomizerandTRAQDamperSensor = 10
        }
        #endregion

        #region ElectricHeatStageFanOutput
        /// <summary>
        /// Fan speed for Electric Heat Stage Fan Output for Voyager/Voyager4
        /// </summary>
        public enum ElectricHeatStageFanOutput
        {
            /// <summary>
            /// Only 0 and 100 are defined. Because LowSpeed is 0, the default value of this type is
            /// LowSpeed and describes as "s100560"; in the other enums here, 0 has no member. A
            /// number between them, such as (ElectricHeatStageFanOutput)50, matches neither and
            /// returns "50", because GetDescription never rounds to the nearest member.
            /// </summary>
            [TEnumDescription("s100560")]
            LowSpeed = 0,
            [TEnumDescription("s100561")]
            HighSpeed = 100
        }
        #endregion

        #region ExhaustReturnFanType
        /// <summary>
        /// Exhaust Return Fan Type for a MTM/IntelliPAK/Voyager/Voyager4 Unit
        /// </summary>
        public enum ExhaustReturnFanType // Mtm-iPAK-Voyager-Voyager4
        {
            /// <summary>
            /// ExhaustReturnFanType runs unbroken from 1 to 33, with NotUsed10–11 and NotUsed17–21
            /// filling the holes, so every number in that range gets text.
            /// </summary>
            [TEnumDescription("s100428")]
            None = 1,
            [TEnumDescription("s100429")]
            Speed1ExhaustFan = 2,
            [TEnumDescription("s100430")]
            Speed2ExhaustFan = 3,
            [TEnumDescription("s100431")]
            Speed3ExhaustFan = 4,
            [TEnumDescription("s100432")]
            ModulatingInletGuideVanesExhaustFan = 5,
            [TEnumDescription("s100433")]
            VariableSpeedExhaustFan = 6,
            [TEnumDescription("s100434")]
            Speed1ExhaustFanwithModulatingExhaustDamper = 7,
            [TEnumDescription("s100435")]
            Speed2ExhaustFanwithModulatingExhaustDamper = 8,
            [TEnumDescription("s100436")]
            Speed3ExhaustFanwithModulatingExhaustDamper = 9,
            [TEnumDescription("s100437")]
            NotUsed10 = 10,
            [TEnumDescription("s100438")]
            NotUsed11 = 11,
            [TEnumDescription("s100439")]
            Speed1ReturnFan = 12,
            [TEnumDescription("s100440")]
            Speed2ReturnFan = 13,
            [TEnumDescription("s100441")]
            Speed3ReturnFan = 14,
            [TEnumDescription("s100442")]
            ModulatingInletGuideVanesReturnFan = 15,
            [TEnumDescription("s100443")]
            VariableSpeedReturnFan = 16,
            [TEnumDescription("s100444")]
            NotUsed17 = 17,
            [TEnumDescription("s100445")]
            NotUsed18 = 18,
            [TEnumDescription("s100446")]
            NotUsed19 = 19,
            [TEnumDescription("s100447")]
            NotUsed20 = 20,
            [TEnumDescription("s100448")]
            NotUsed21 = 21,
            [TEnumDescription("s100449")]
            Speed1ReturnFanWithModulatingExhaustDamper = 22,
            [TEnumDescription("s100450")]
            Speed2ReturnFanWithModulatingExhaustDamper = 23,
            [TEnumDescription("s100451")]
            Speed3ReturnFanWithModulatingExhaustDamper = 24,
            [TEnumDescription("s100452")]
            ModulatingInletGuideVanesReturnFanWithModulatingExhaustDamper = 25,
            [TEnumDescription("s100453")]
            VariableSpeedReturnFanWithModulatingExhaustDamper = 26,
            [TEnumDescription("s100454")]
            Speed1ReturnFanWithBinaryExhaustDamper = 27,
            [TEnumDescription("s100455")]
            Speed2ReturnFanWithBinaryExhaustDamper = 28,
            [TEnumDescription("s100456")]
            Speed3ReturnFanWithBinaryExhaustDamper = 29,
            [TEnumDescription("s100457")]
            ModulatingInletGuideVanesReturnFanWithBinaryExhaustDamper = 30,
            [TEnumDescription("s100458")]
            VariableSpeedReturnFanWithBinaryExhaustDamper = 31,
            [TEnumDescription("s100459")]
            Position2ExhaustDamper = 32,
            [TEnumDescription("s100460")]
            ModulatingExhaustDamper = 33
        }
        #endregion

        #region ReheatPreheatType
        /// <summary>
        /// Reheat Preheat Type for a MTM/IntelliPAK/Voyager/Voyager4 Unit
        /// </summary>
        public enum ReheatPreheatType // Mtm-iPAK-Voyager-Voyager4
        {
            /// <summary>
            /// ReheatPreheatType has two unbroken runs, 1–39 and 129–167. Numbers 40 to 128 have no
            /// member and describe as digits.
            /// </summary>
            [TEnumDescription("s100340")]
            None1 = 1,
            [TEnumDescription("s100341")]
            ModulatingHotWater2 = 2,
            [TEnumDescription("s100342")]
            BinaryHotWater3 = 3,
            [TEnumDescription("s100343")]
            ModulatingSteamWater4 = 4,
            [TEnumDescription("s100344")]
            BinarySteamWater5 = 5,
            [TEnumDescription("s100345")]
            ModulatingElectric6 = 6,
            [TEnumDescription("s100346")]
            Stage1Electric7 = 7,
            [TEnumDescription("s100347")]
            Stage2Electric8 = 8,
            [TEnumDescription("s100348")]
            Stage3Electric9 = 9,
            [TEnumDescription("s100349")]
            Stage4Electric10 = 10,
            [TEnumDescription("s100350")]
            PumpAndValve11 = 11,
            [TEnumDescription("s100351")]
            Stage1Gas12 = 12,
            [TEnumDescription("s100352")]
            Stage2Gas13 = 13,
            [TEnumDescription("s100353")]
            ModulatingGas14 = 14,
            [TEnumDescription("s100354")]
            Pipe2ChangeoverModulating15 = 15,
            [TEnumDescription("s100355")]
            Pipe2ChangeoverBinary16 = 16,
            [TEnumDescription("s100356")]
            HotGasBypass17 = 17,
            [TEnumDescription("s100357")]
            ModulatingAir18 = 18,
            [TEnumDescription("s100358")]
            Stage1DX19 = 19,
            [TEnumDescription("s100359")]
            Stage2DX20 = 20,
            [TEnumDescription("s100360")]
            Stage3DX21 = 21,
            [TEnumDescription("s100361")]
            Stage4DX22 = 22,
            [TEnumDescription("s100362")]
            WildCoil23 = 23,

            [TEnumDescription("s100363")]
            FaceBypassWildHotWater24 = 24,
            [TEnumDescription("s100364")]
            FaceBypassWildSteam25 = 25,
            [TEnumDescription("s100365")]
            FaceBypassModulatingHotWater26 = 26,
            [TEnumDescription("s100366")]
            FaceBypassModulatingSteam27 = 27,
            [TEnumDescription("s100367")]
            FaceBypassBinaryHotWater28 = 28,
            [TEnumDescription("s100368")]
            FaceBypassBinarySteam29 = 29,
            [TEnumDescription("s100369")]
            Stage5Electric30 = 30,
            [TEnumDescription("s100370")]
            Stage6Electric31 = 31,
            [TEnumDescription("s100371")]
            Stage7Electric32 = 32,
            [TEnumDescription("s100372")]
            Stage3Gas33 = 33,
            [TEnumDescription("s100373")]
            Stage4Gas34 = 34,
            [TEnumDescription("s100374")]
            ExternalHeat35 = 35,
            [TEnumDescription("s100375")]
            Stage1Electric36 = 36,
            [TEnumDescription("s100376")]
            Stage2Electric37 = 37,
            [TEnumDescription("s100377")]
            Stage3Electric38 = 38,
            [TEnumDescription("s100378")]
            Stage4Electric39 = 39,

            /// <summary>
            /// Each member from here on equals the member in the same position in the first run
            /// plus 128. For example, None129 is None1 (1) plus 128, and Stage4Electric167 is
            /// Stage4Electric39 (39) plus 128. The two runs carry separate strings, so
            /// GetDescription returns different text for 1 and for 129.
            /// </summary>
            [TEnumDescription("s100379")]
            None129 = 129,
            [TEnumDescription("s100380")]
            ModulatingHotWater130 = 130,
            [TEnumDescription("s100381")]
            BinaryHotWater131 = 131,
            [TEnumDescription("s100382")]
            ModulatingSteamWater132 = 132,
            [TEnumDescription("s100383")]
            BinarySteamWater133 = 133,
            [TEnumDescription("s100384")]
            ModulatingElectric134 = 134,
            [TEnumDescription("s100385")]
            Stage1Electric135 = 135,
            [TEnumDescription("s100386")]
            Stage2Electric136 = 136,
            [TEnumDescription("s100387")]
            Stage3Electric137 = 137,
            [TEnumDescription("s100388")]
            Stage4Electric138 = 138,
            [TEnumDescription("s100389")]
            PumpAndValve139 = 139,
            [TEnumDescription("s100390")]
            Stage1Gas140 = 140,
            [TEnumDescription("s100391")]
            Stage2Gas141 = 141,
            [TEnumDescription("s100392")]
            ModulatingGas142 = 142,
            [TEnumDescription("s100393")]
            Pipe2ChangeoverModulating143 = 143,
            [TEnumDescription("s100394")]
            Pipe2ChangeoverBinary144 = 144,
            [TEnumDescription("s100395")]
            HotGasBypass145 = 145,
            [TEnumDescription("s100396")]
            ModulatingAir146 = 146,
            [TEnumDescription("s100397")]
            Stage1DX147 = 147,
            [TEnumDescription("s100398")]
            Stage2DX148 = 148,
            [TEnumDescription("s100399")]
            Stage3DX149 = 149,
            [TEnumDescription("s100400")]
            Stage4DX150 = 150,
            [TEnumDescription("s100401")]
            WildCoil151 = 151,
            /// <summary>
            /// The mirroring holds member by member: FaceBypassWildHotWater152 is 24 plus 128,
            /// matching FaceBypassWildHotWater24 above. Any member added to one run would need its
            /// partner in the other to keep that correspondence.
            /// </summary>
            [TEnumDescription("s100402")]
            FaceBypassWildHotWater152 = 152,
            [TEnumDescription("s100403")]
            FaceBypassWildSteam153 = 153,
            [TEnumDescription("s100404")]
            FaceBypassModulatingHotWater154 = 154,
            [TEnumDescription("s100405")]
            FaceBypassModulatingSteam155 = 155,
            [TEnumDescription("s100406")]
            FaceBypassBinaryHotWater156 = 156,
            [TEnumDescription("s100407")]
            FaceBypassBinarySteam157 = 157,
            [TEnumDescription("s100408")]
            Stage5Electric158 = 158,
            [TEnumDescription("s100409")]
            Stage6Electric159 = 159,
            [TEnumDescription("s100410")]
            Stage7Electric160 = 160,
            [TEnumDescription("s100411")]
            Stage3Gas161 = 161,
            [TEnumDescription("s100412")]
            Stage4Gas162 = 162,
            [TEnumDescription("s100413")]
            ExternalHeat163 = 163,
            [TEnumDescription("s100414")]
            Stage1Electric164 = 164,
            [TEnumDescription("s100415")]
            Stage2Electric165 = 165,
            [TEnumDescription("s100416")]
            Stage3Electric166 = 166,
            [TEnumDescription("s100417")]
            Stage4Electric167 = 167
        }
        #endregion

        #region SupplyFanType
        /// <summary>
        /// Supply Fan Type for a MTM/IntelliPAK/Voyager/Voyager4 Unit
        /// </summary>
        public enum SupplyFanType // Mtm-iPAK-Voyager-Voyager4
        {
            /// <summary>
            /// SupplyFanType runs unbroken from 1 to 26. NotUsed7–11 and NotUsed17–21 fill the
            /// holes, so each number in that range gets text, while 0 gives "0".
            /// </summary>
            [TEnumDescription("s100265")]
            None = 1,
            [TEnumDescription("s100266")]
            Speed1SupplyFan = 2,
            [TEnumDescription("s100267")]
            Speed2SupplyFan = 3,
            [TEnumDescription("s100268")]
            Speed3SupplyFan = 4,
            [TEnumDescription("s100269")]
            ModulatingInletGuideVanesSupplyFan = 5,
            [TEnumDescription("s100270")]
            VariableSpeedSupplyFan = 6,
            [TEnumDescription("s100271")]
            NotUsed7 = 7,
            [TEnumDescription("s100272")]
            NotUsed8 = 8,
            [TEnumDescription("s100273")]
            NotUsed9 = 9,
            [TEnumDescription("s100274")]
            NotUsed10 = 10,
            [TEnumDescription("s100275")]
            NotUsed11 = 11,
            [TEnumDescription("s100276")]
            Speed1VAVSeriesFan = 12,
            [TEnumDescription("s100277")]
            Speed2VAVSeriesFan = 13,
            [TEnumDescription("s100278")]
            Speed3VAVSeriesFan = 14,
            [TEnumDescription("s100279")]
            ModulatingInletGuideVanesVAVSeriesFan = 15,
            [TEnumDescription("s100280")]
            VariableSpeedVAVSeriesFan = 16,
            [TEnumDescription("s100281")]
            NotUsed17 = 17,
            [TEnumDescription("s100282")]
            NotUsed18 = 18,
            [TEnumDescription("s100283")]
            NotUsed19 = 19,
            [TEnumDescription("s100284")]
            NotUsed20 = 20,
            [TEnumDescription("s100285")]
            NotUsed21 = 21,
            [TEnumDescription("s100286")]
            Speed1VAVParallelFan = 22,
            [TEnumDescription("s100287")]
            Speed2VAVParallelFan = 23,
            /// <summary>
            /// This member name is used exactly as spelled; its value 24 is what GetDescription
            /// matches on.
            /// </summary>
            [TEnumDescription("s100288")]
            Speedp3VAVParallelFan = 24,
            [TEnumDescription("s100289")]
            ModulatingInletGuideVanesVAVParallelFan = 25,
            [TEnumDescription("s100290")]
            VariableSpeedVAVParallelFan = 26
        }
        #endregion

        #region UnitType
        /// <summary>
        /// Unit Type for a MTM/IntelliPAK/Voyager/Voyager4 Unit
        /// </summary>
        public enum UnitType // Mtm-iPAK-Voyager-Voyager4
        {
            /// <summary>
            /// UnitType runs unbroken from 1 to 11. Its description strings do not ascend with the
            /// values: the first four members use one range of strings and the remaining seven
            /// another, so neither the value nor the string can be worked out from the other.
            /// </summary>
            [TEnumDescription("s100471")]
            Heat1Cool1 = 1,
            [TEnumDescription("s100472")]
            HeatPump = 2,
            [TEnumDescription("s100473")]
            BlowerCoil = 3,
            [TEnumDescription("s100474")]
            UnitVentilator = 4,
            [TEnumDescription("s100173")]
            FanCoil5 = 5,
            [TEnumDescription("s100174")]
            Rooftop = 6,
            [TEnumDescription("s100175")]
            AirHandler = 7,
            [TEnumDescription("s100176")]
            VerticalSelfContained = 8,
            [TEnumDescription("s100177")]
            Unitary = 9,
            [TEnumDescription("s100178")]
            VAVBox = 10,
            /// <summary>
            /// FanCoil11 is the highest UnitType value. Numbers above 11, and 0, have no member and
            /// describe as their digits.
            /// </summary>
            [TEnumDescription("s100179")]
            FanCoil11 = 11
        }
        #endregion
    }
    #endregion
}
