/*
 * Selection filters for geometry, from general kinds such as curve, mesh and Brep to specific
 * jewellery parts.
 */
namespace RhinoEmboss.UI.Selectors
{
    public enum GeometryType
    {
        Any = 0,
        Curve = 1,
        Mesh = 2,
        Brep = 3,
        Surface = 4,
        Gem = 5,
        GemAndCabochon = 6,
        Image = 7,
        Texture = 8,
        Profile = 9,
        BaseCurve = 10,
        SignetTopCurve = 11,
        SideCurve = 12,
        SecondRing = 13,
        ChannelProfile = 14,
        MaterialMetal = 15,
        MaterialGem = 16,
        Prong = 17,
        GemTemplate = 18,
    }
}
