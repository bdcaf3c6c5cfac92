using System.Reflection;

[assembly: AssemblyVersion("1.0.1.5")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RhinoEmboss.Tests")]
