/*
 * Extends IReferenceBase with read-only BacknetRef and DisplayName strings.
 */
namespace Melremex.TTU.Data
{
    public interface IEquipmentAttribute : IReferenceBase
    { 
        string BacknetRef { get; }
        string DisplayName { get; }
    }
}
