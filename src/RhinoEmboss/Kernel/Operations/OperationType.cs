/*
 * Serializable modes for combining operations, from Add at 0 to Absolute.
 */
using System;

namespace RhinoEmboss.Kernel.Operations
{
    [Serializable]
    public enum OperationType
    {
        Add = 0,
        Substract = 1,
        UnionHighest = 2,
        UnionLowest = 3,
        Absolute = 4,
    }
}
