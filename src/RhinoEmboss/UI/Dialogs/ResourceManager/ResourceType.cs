/*
 * Resource kinds, brushes or textures, with None as 0.
 */
namespace RhinoEmboss.UI.Dialogs.ResourceManager
{
    public enum ResourceType
    {
        None = 0,
        Brushes = 1,
        Textures = 2,
    }
}
