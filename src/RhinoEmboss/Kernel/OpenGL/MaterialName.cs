/*
 * Twenty-four materials numbered 0 to 23, covering metals, gems, and plastic and rubber in six
 * colours each.
 */
namespace RhinoEmboss.Kernel.OpenGL
{
    public enum MaterialName
    {
        Brass = 0,
        Bronze = 1,
        Chrome = 2,
        Copper = 3,
        Emerald = 4,
        Gold = 5,
        Jade = 6,
        Obsidian = 7,
        Pearl = 8,
        PlasticBlack = 9,
        PlasticCyan = 10,
        PlasticGreen = 11,
        PlasticRed = 12,
        PlasticWhite = 13,
        PlasticYellow = 14,
        RubberBlack = 15,
        RubberCyan = 16,
        RubberGreen = 17,
        RubberRed = 18,
        RubberWhite = 19,
        RubberYellow = 20,
        Ruby = 21,
        Silver = 22,
        Turquoise = 23,
    }
}
