/*
 * Selects SI, IP or Custom units, numbered 0, 1 and 2, and marked serializable.
 */
namespace OPSupport
{
    using System;

    [Serializable]
    public enum TUnitSystem
    {
        SI,
        IP,
        Custom
    }
}
