/*
 * Plain implementation of IReferenceBase holding a settable reference name and URI.
 */
namespace Melremex.TTU.Data
{
    internal class TReferenceBase : IReferenceBase
    {
        public string ReferenceName { get; set; }
        public string ReferenceUri { get; set; }
    }
}
