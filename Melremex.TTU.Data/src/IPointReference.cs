/*
 * Reference is read-only, while ReferenceUri can also be set.
 */
namespace Melremex.TTU.Data
{
    public interface IPointReference
    {
        string Reference { get; }
        string ReferenceUri { set; get; }
    }
}
