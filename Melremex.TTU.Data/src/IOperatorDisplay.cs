/*
 * Exposes an operator display's BACnet name, contract and about details.
 */
using OPSupport;

namespace Melremex.TTU.Data
{
    public interface IOperatorDisplay
    {
        string BacnetName { get;}
        string Contract { get; }
        TAbout.AboutOperatorDisplay AboutDisplay { get; }
    }
}
