/*
 * Selection filters for curves by openness and planarity, alone or combined.
 */
namespace RhinoEmboss.UI.Selectors
{
    public enum CurveType
    {
        Any = 0,
        Open = 1,
        Closed = 2,
        Planar = 3,
        NonPlanar = 4,
        OpenPlanar = 5,
        ClosedPlanar = 6,
        OpenNonPlanar = 7,
        ClosedNonPlanar = 8,
    }
}
