/*
 * Holds an emboss operation with two float arrays; disposing only drops the two array references.
 */
using System;

using Rhino.Geometry;
using RhinoEmboss.Kernel.Operations;

namespace Resources
{
  class EmbossBuffers : IDisposable
  {
    public EmbossOperation operation;
    public float[] FirstBuffer;
    public float[] SecondBuffer;

    public EmbossBuffers()
    {
    }

    public void Dispose()
    {
      FirstBuffer = null;
      SecondBuffer = null;
    }
  }
}
