/*
 * Chooses the concrete hardware point class for a reference URI by searching that URI for type
 * tags, and falls back to a plain THardwarePointBase whenever nothing matches. Typed points are
 * built from the given smart value, while the plain point is built from the URI. The device type
 * changes the choice only for binary outputs and universal points, where UC600 gets its own
 * classes.
 */
using System;
using System.Linq;
using OPSupport;
using TObjectModel.TObjectMgr;
using Functions;

namespace Melremex.TTU.Data
{
    internal class HardwarePointFactory
    {
        /// <summary>
        /// Gives a placeholder point with an empty URI and NOPOINT type, built by the two-argument
        /// constructor without any container.
        /// </summary>
        public static IHardwarePointBase CreateEmptyHardwarePoint()
        {
            return new THardwarePointBase(string.Empty, TPointType.NOPOINT);
        }
        public static THardwarePointBase CreateHwPoint(string a_referenceUri, TSmartValue l_hwPointSV, IHwPoints a_HardwarePoints, DeviceType a_DeviceType, TPointType a_pointType)
        {

            // Becomes true only when a typed point was built; otherwise the final branch supplies
            // the plain point, so the method never returns null.
            bool l_BreakFromFactory = false;
            THardwarePointBase l_newHardwarePoint = null;
            if (a_referenceUri.Contains("/hardware/"))
            {
                // Checked first, so a program URI under hardware yields a plain point even if it
                // also contains a tag such as "ai".
                if (a_referenceUri.Contains("/tgp/progs/"))
                {
                    l_newHardwarePoint = new THardwarePointBase(a_referenceUri, a_HardwarePoints, a_pointType);
                }
                else if (a_referenceUri.Contains("ai"))
                {
                    // Tags are tested in order with case-sensitive Contains on the whole URI, and
                    // the first match wins, so "ai" and "ao" are tried before every other tag.
                    l_newHardwarePoint = new TAnalogHwInputPoint(l_hwPointSV, a_HardwarePoints, a_pointType);
                }
                else if (a_referenceUri.Contains("ao"))
                {
                    l_newHardwarePoint = new TAnalogHwOutputPoint(l_hwPointSV, a_HardwarePoints, a_pointType);
                }
                else if (a_referenceUri.Contains("modTri"))
                {
                    l_newHardwarePoint = new TModTriacOutputPoint(l_hwPointSV, a_HardwarePoints);
                }
                else if (a_referenceUri.Contains("bi"))
                {
                    l_newHardwarePoint = new TBinaryHwInputPoint(l_hwPointSV, a_HardwarePoints);
                }
                else if (a_referenceUri.Contains("bo"))
                {
                    if (a_DeviceType.Equals(DeviceType.UC600))
                    {
                        l_newHardwarePoint = new TUC600BinaryHwOutputPoint(l_hwPointSV, a_HardwarePoints);
                    }
                    else
                    {
                        l_newHardwarePoint = new TBinaryHwOutputPoint(l_hwPointSV, a_HardwarePoints);
                    }
                }
                else if (a_referenceUri.Contains("ui") && !a_referenceUri.Contains("uio"))
                {
                    // The "ui" test excludes "uio" because every uio URI also contains "ui"; for
                    // example "/evox/hardware/uio/3" skips this branch and reaches the next one.
                    if (a_DeviceType.Equals(DeviceType.UC600))
                    {
                        l_newHardwarePoint = new TUC600UniversalHwInput(l_hwPointSV, a_HardwarePoints, a_pointType);
                    }
                    else
                    {
                        l_newHardwarePoint = new TUniversalHwInput(l_hwPointSV, a_HardwarePoints, a_pointType);
                    }
                }
                else if (a_referenceUri.Contains("uio"))
                {
                    if (a_DeviceType.Equals(DeviceType.UC600))
                    {
                        l_newHardwarePoint = new TUC600UniversalHwInputOutput(l_hwPointSV, a_HardwarePoints, a_pointType);
                    }
                    else
                    {
                        // Outside UC600 a uio URI gets the same universal input class as a ui URI.
                        l_newHardwarePoint = new TUniversalHwInput(l_hwPointSV, a_HardwarePoints, a_pointType);
                    }
                }
                else if (a_referenceUri.Contains("press"))
                {
                    l_newHardwarePoint = new TPressureHwInputPoint(l_hwPointSV, a_HardwarePoints);
                }
                else if (a_referenceUri.Contains("outSelect"))
                {
                    l_newHardwarePoint = new TOutSelect(l_hwPointSV, a_HardwarePoints);
                }

                // A hardware URI that matches no tag leaves the point null and falls through to
                // the plain point below.
                if (l_newHardwarePoint != null)
                {
                    l_BreakFromFactory = true;
                }
            }
            if (!(l_BreakFromFactory))
            {
                l_newHardwarePoint = new THardwarePointBase(a_referenceUri, a_HardwarePoints, a_pointType);
            }

            return l_newHardwarePoint;

        }
    }
}
