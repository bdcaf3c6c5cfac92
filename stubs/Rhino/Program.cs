// The host's part for running the plug-in here: `Rhino.exe <path of the plug-in's dll>` opens the
// main window and loads the plug-in.
using System;
using System.IO;
using System.Windows.Forms;
using Rhino;

namespace RhinoHost
{
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      // As Rhino does, an exception thrown by an event handler is reported on the command line and the
      // host goes on: Mono hands those of window messages to ThreadException, and lets those of keys
      // and timers leave Application.Run, which then runs again while the window is open.
      Application.ThreadException += (s, e) => Report(e.Exception);
      var window = new MainWindow(args.Length > 0 ? Path.GetFullPath(args[0]) : null);
      while (!window.IsDisposed)
      {
        try { Application.Run(window); }
        catch (Exception e) { Report(e); }
      }
    }

    static void Report(Exception e) => RhinoApp.WriteLine(e.GetType().FullName + ": " + e.Message);
  }
}
