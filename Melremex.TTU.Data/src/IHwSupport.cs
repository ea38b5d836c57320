/*
 * Exposes expansion module support and the hardware point types that fit a software point type.
 */
using System.Collections.Generic;
using TOPBase;

namespace Melremex.TTU.Data
{
    public interface IHwSupport
    {
        IExpansionModules XMSupport { get; }
        ICollection<THwPointTypes> GetSupportedHwPoints(TPointType a_ptType);
    }
}
