// Stand-in for the Rhino host's library (RhinoCommon): the application, its command line and main
// window. The host program (stubs/Rhino) fills the internal hooks; without it, lines go to standard
// output and prompts get no answer.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Rhino
{
  public class RhinoWindow : IWin32Window
  {
    readonly IWin32Window _window;
    internal RhinoWindow(IWin32Window window) { _window = window; }
    public IntPtr Handle => _window.Handle;
  }

  public static class RhinoApp
  {
    /// <summary>Host hooks: the main window, a new command-line history line, running a typed line, reading the next typed line (null: cancelled).</summary>
    internal static IWin32Window HostWindow;
    internal static Action<string> History;
    internal static Func<string, bool> RunLine;
    internal static Func<string, string> ReadLine;

    public static event EventHandler Initialized;
    public static event EventHandler Idle;
    internal static void RaiseInitialized() => Initialized?.Invoke(null, EventArgs.Empty);
    internal static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);

    public static RhinoWindow MainApplicationWindow => HostWindow == null ? null : new RhinoWindow(HostWindow);
    public static IWin32Window MainWindow() => MainApplicationWindow;
    public static bool ReleaseMouseCapture() => true;
    public static UI.ToolbarFileCollection ToolbarFiles { get; } = new UI.ToolbarFileCollection();

    public static void WriteLine(string message)
    {
      Console.WriteLine(message);
      History?.Invoke(message);
    }
    public static void WriteLine(string format, object arg0) => WriteLine(string.Format(format, arg0));
    /// <summary>Hands the line to the host's command line, as if typed.</summary>
    public static bool RunScript(string script, bool echo)
    {
      if (echo) WriteLine(script);
      return RunLine != null && RunLine(script);
    }
  }
}

namespace Rhino.ApplicationSettings
{
  public static class AppearanceSettings
  {
    public static int LanguageIdentifier { get; } = 1033;
  }
}

namespace Rhino.UI
{
  public class ToolbarFile
  {
    internal ToolbarFile(string path) { Path = path; }
    internal string Path { get; }
  }

  public class ToolbarFileCollection
  {
    readonly List<ToolbarFile> _open = new List<ToolbarFile>();
    public ToolbarFile FindByPath(string path) => _open.Find(f => string.Equals(f.Path, path, StringComparison.OrdinalIgnoreCase));
    public ToolbarFile Open(string path)
    {
      if (!System.IO.File.Exists(path)) return null;
      var f = new ToolbarFile(path);
      _open.Add(f);
      return f;
    }
  }
}
