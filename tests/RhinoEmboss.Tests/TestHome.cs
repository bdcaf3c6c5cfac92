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
    /// test.runsettings starts the tests with HOME in a folder of their own (Mono reads HOME once, at
    /// start); it is emptied here, so every run begins with a fresh registry and user folder.
    /// </summary>
    internal static class TestHome
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            if (!home.StartsWith("/tmp/RhinoEmbossTests")) throw new InvalidOperationException("HOME is not the tests' own: " + home);
            if (Directory.Exists(home)) Directory.Delete(home, true);
            Directory.CreateDirectory(home);
        }
    }
}
