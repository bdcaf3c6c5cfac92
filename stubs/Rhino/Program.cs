// The host's part for running the plug-in here: `Rhino.exe <path of the plug-in's dll>` opens the
// main window and loads the plug-in.
using System;
using System.IO;
using System.Windows.Forms;

namespace RhinoHost
{
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      Application.Run(new MainWindow(args.Length > 0 ? Path.GetFullPath(args[0]) : null));
    }
  }
}
