/*
 * Event data holding a flip flag and two selection-mode flags.
 */
using System;

namespace RhinoEmboss.UI.Selectors
{
  public class GeometryArgs : EventArgs
  {
    public bool Flip;
    public bool SelectSimilar;
    public bool SelectAll;

    public GeometryArgs(bool flip)
    {
      Flip = flip;
    }
  }
}
