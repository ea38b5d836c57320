/*
 * Pairs a program name with a TGP2 state, which may be null.
 */
using OPSupport;

namespace Melremex.TTU.Data
{
    public interface ITGPProgramState
    {
         string ProgramName { get; }
         TGP2ProgramState? ProgramState { get; }
    }
}
