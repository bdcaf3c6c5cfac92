/*
 * Gives the localized curve exception message, looked up by name in the shared string resources.
 */
namespace RhinoEmboss.Kernel.Properties
{
    internal static class Resources
    {
        internal static string RhinoEmboss_ExceptionMessage_CurveNotNull =>
            global::Resources.StringResources.ResourceManager.GetString("RhinoEmboss_ExceptionMessage_CurveNotNull");
    }
}
