/*
 * Builds point objects for a device by mapping a point type to one of nine concrete point classes.
 * It comes in three flavors: a full point created from the type alone, a full point built from a
 * smart value whose relative URI decides its type, and a lightweight point built from a smart
 * value the same way. Each method casts the device interface to TPointDevice and hands it to the
 * chosen constructor or Create method. Any type outside the nine handled cases yields null.
 */
using System;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using System.Windows.Forms;

namespace Melremex.TTU.Data
{
    public class PointFactory
    {
        /// <summary>
        /// Creates a point of the given type with no smart value. If the chosen Create call throws,
        /// the message is shown in a message box titled with the product name and null is returned,
        /// so callers must check for null rather than catch.
        /// </summary>
        public static IPointBase CreatePoint(TPointType a_PointType, IPointDevice a_PointDevice)
        {
            // The as cast yields null when the device is not a TPointDevice, and that null is
            // passed on to Create unchanged.
            TPointDevice l_pointDevice = a_PointDevice as TPointDevice;

            IPointBase l_point = null;
            try
            {
                // Enumerated point types map to the Multistate classes; for example,
                // EnumeratedOutput becomes TMultistateOutputPoint.
                switch (a_PointType)
                {
                    case TPointType.AnalogInput:
                        l_point = TAnalogInputPoint.Create(l_pointDevice);
                        break;
                    case TPointType.AnalogOutput:
                        l_point = TAnalogOutputPoint.Create(l_pointDevice);
                        break;
                    case TPointType.AnalogVariable:
                        l_point = TAnalogVariablePoint.Create(l_pointDevice);
                        break;
                    case TPointType.BinaryInput:
                        l_point = TBinaryInputPoint.Create(l_pointDevice);
                        break;
                    case TPointType.BinaryOutput:
                        l_point = TBinaryOutputPoint.Create(l_pointDevice);
                        break;
                    case TPointType.BinaryVariable:
                        l_point = TBinaryVariablePoint.Create(l_pointDevice);
                        break;
                    case TPointType.EnumeratedInput:
                        l_point = TMultistateInputPoint.Create(l_pointDevice);
                        break;
                    case TPointType.EnumeratedOutput:
                        l_point = TMultistateOutputPoint.Create(l_pointDevice);
                        break;
                    case TPointType.EnumeratedVariable:
                        l_point = TMultistateVariablePoint.Create(l_pointDevice);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }

            return l_point;
        }

        /// <summary>
        /// Unlike the overload above, this one has no try/catch, so a failure in the URI lookup or
        /// in a constructor reaches the caller; a null smart value throws as soon as its
        /// RelativeURI is read.
        /// </summary>
        public static IPointBase CreatePoint(IPointDevice a_PointDevice, TSmartValue a_pointSV)
        {
            // The type comes from the smart value's relative URI, so the smart value must describe
            // a point whose URI TPointUtilities can classify; otherwise no case matches and null
            // is returned.
            TPointType l_pointType = TPointUtilities.GetPointTypeByUri(a_pointSV.RelativeURI);

            TPointDevice l_pointDevice = a_PointDevice as TPointDevice;
            TPointBase l_point = null;

            switch (l_pointType)
            {
                case TPointType.AnalogInput:
                    l_point = new TAnalogInputPoint(l_pointDevice, a_pointSV);
                    break;
                case TPointType.AnalogOutput:
                    l_point = new TAnalogOutputPoint(l_pointDevice, a_pointSV);
                    break;
                case TPointType.AnalogVariable:
                    l_point = new TAnalogVariablePoint(l_pointDevice, a_pointSV);
                    break;
                case TPointType.BinaryInput:
                    l_point = new TBinaryInputPoint(l_pointDevice, a_pointSV);
                    break;
                case TPointType.BinaryOutput:
                    l_point = new TBinaryOutputPoint(l_pointDevice, a_pointSV);
                    break;
                case TPointType.BinaryVariable:
                    l_point = new TBinaryVariablePoint(l_pointDevice, a_pointSV);
                    break;
                case TPointType.EnumeratedInput:
                    l_point = new TMultistateInputPoint(l_pointDevice, a_pointSV);
                    break;
                case TPointType.EnumeratedOutput:
                    l_point = new TMultistateOutputPoint(l_pointDevice, a_pointSV);
                    break;
                case TPointType.EnumeratedVariable:
                    l_point = new TMultistateVariablePoint(l_pointDevice, a_pointSV);
                    break;
            }

            return l_point;
        }

        /// <summary>
        /// Builds the lightweight variant. Analog input and output go through their static Create
        /// methods because their constructors are private, while the other seven types are
        /// constructed directly.
        /// </summary>
        public static IPointBaseLight CreatePointLight(IPointDevice a_PointDevice, TSmartValue a_pointSv)
        {
            TPointType l_pointType = TPointUtilities.GetPointTypeByUri(a_pointSv.RelativeURI);

            TPointDevice l_pointDevice = a_PointDevice as TPointDevice;
            TPointBaseLight l_point = null;

            switch (l_pointType)
            {
                case TPointType.AnalogInput:
                    l_point = TAnalogInputPointLight.Create(l_pointDevice, a_pointSv);
                    break;
                case TPointType.AnalogOutput:
                    l_point = TAnalogOutputPointLight.Create(l_pointDevice, a_pointSv);
                    break;
                // The variable types map to the ValuePointLight classes; for example,
                // AnalogVariable becomes TAnalogValuePointLight.
                case TPointType.AnalogVariable:
                    l_point = new TAnalogValuePointLight(l_pointDevice, a_pointSv);
                    break;
                case TPointType.BinaryInput:
                    l_point = new TBinaryInputPointLight(l_pointDevice, a_pointSv);
                    break;
                case TPointType.BinaryOutput:
                    l_point = new TBinaryOutputPointLight(l_pointDevice, a_pointSv);
                    break;
                case TPointType.BinaryVariable:
                    l_point = new TBinaryValuePointLight(l_pointDevice, a_pointSv);
                    break;
                case TPointType.EnumeratedInput:
                    l_point = new TMultistateInputPointLight(l_pointDevice, a_pointSv);
                    break;
                case TPointType.EnumeratedOutput:
                    l_point = new TMultistateOutputPointLight(l_pointDevice, a_pointSv);
                    break;
                case TPointType.EnumeratedVariable:
                    l_point = new TMultistateValuePointLight(l_pointDevice, a_pointSv);
                    break;
            }

            return l_point;
        }
    }
}
