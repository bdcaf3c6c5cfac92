using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace RhinoEmboss.Tests
{
    /// <summary>
    /// Every test run gets a fresh HOME: the plug-in writes Mono's registry and its user folder there.
    /// </summary>
    internal static class TestHome
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize()
        {
            string home = Path.Combine(Path.GetTempPath(), "RhinoEmbossTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
        }
    }
}
