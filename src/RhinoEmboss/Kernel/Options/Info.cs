using System;

namespace RhinoEmboss.Kernel.Options
{
    /// <summary>
    /// Version of the installed plug-in, compared with the one the registry remembers.
    /// </summary>
    internal static class Info
    {
        internal static string GetVersion()
        {
            return typeof(Info).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Greater than 0 when a is newer than b; an empty b is older than any version.
        /// </summary>
        internal static int CompareVersions(string a, string b)
        {
            return string.IsNullOrEmpty(b) ? 1 : new Version(a).CompareTo(new Version(b));
        }
    }
}
