/*
 * Whether a curve faces outside or inside, with None last.
 */
namespace RhinoEmboss.Kernel
{
    public enum CurveDirection
    {
        Outside = 0,
        Inside = 1,
        None = 2,
    }
}
