// The host's part for running the plug-in here: loads the plug-in, registers its commands, runs
// typed command lines and the host's own commands (Import, Export, SelAll, SelNone, SelLast,
// Options, Exit).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.UI;

namespace RhinoHost
{
  class Host
  {
    readonly MainWindow _window;
    readonly Dictionary<string, Command> _commands = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);
    PlugIn _plugIn;
    bool _shutDown;

    public Host(MainWindow window) { _window = window; }
    static Rhino.DocObjects.Tables.ObjectTable Objects => RhinoDoc.ActiveDoc.Objects;

    /// <summary>Creates the plug-in, loads it, raises Initialized and registers every command.</summary>
    public void Load(string path)
    {
      try
      {
        // The plug-in's own dependencies (System.Resources.Extensions ...) lie beside it, not beside the host.
        string folder = Path.GetDirectoryName(Path.GetFullPath(path));
        AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
        {
          string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
          return File.Exists(file) ? Assembly.LoadFrom(file) : null;
        };
        var assembly = Assembly.LoadFrom(path);
        Type[] types;
        try { types = assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
        types = types.Where(t => !t.IsAbstract).ToArray();
        var plugInType = types.FirstOrDefault(t => typeof(PlugIn).IsAssignableFrom(t));
        if (plugInType != null)
        {
          _plugIn = (PlugIn)Activator.CreateInstance(plugInType, true);
          string error = null;
          if (_plugIn.Load(ref error) != LoadReturnCode.Success) RhinoApp.WriteLine("Plug-in did not load: " + error);
        }
        RhinoApp.RaiseInitialized();
        foreach (var t in types.Where(t => typeof(Command).IsAssignableFrom(t)))
        {
          var command = (Command)Activator.CreateInstance(t, true);
          _commands[command.EnglishName] = command;
        }
      }
      catch (Exception e)
      {
        RhinoApp.WriteLine("Plug-in " + path + " not loaded: " + (e.InnerException ?? e).Message);
      }
    }

    public void Shutdown()
    {
      if (_shutDown) return;
      _shutDown = true;
      try { _plugIn?.Shutdown(); }
      catch (Exception e) { RhinoApp.WriteLine("Shut-down failed: " + e.Message); }
    }

    /// <summary>Runs one command line: a command name, with or without a leading _ or -, and its words.</summary>
    public bool Run(string line)
    {
      var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0) return false;
      string name = words[0].TrimStart('_', '-'), rest = line.Trim().Substring(words[0].Length).Trim().Trim('"');
      RhinoApp.WriteLine("Command: " + line.Trim());
      switch (name.ToLowerInvariant())
      {
        case "import": return Import(rest);
        case "export": return Export(rest);
        case "selall": return Select(Objects.GetObjectList(new ObjectEnumeratorSettings()));
        case "selnone": Objects.UnselectAll(); RhinoDoc.ActiveDoc.Views.Redraw(); return true;
        // This takes the last object in the table's enumeration order, whereas Rhino's SelLast
        // selects the objects last created or changed.
        case "sellast": return Select(Objects.GetObjectList(new ObjectEnumeratorSettings()).Reverse().Take(1));
        case "options": Options(); return true;
        case "exit": Shutdown(); _window.Close(); return true;
      }
      if (!_commands.TryGetValue(name, out Command command))
      {
        RhinoApp.WriteLine("Unknown command: " + name);
        return false;
      }
      _window.SetPending(words.Skip(1));
      // Every command runs in Interactive mode, even one typed with a leading -, which in Rhino
      // chooses the scripted form without dialogs.
      try { return command.Run(RhinoDoc.ActiveDoc, RunMode.Interactive) == Result.Success; }
      catch (Exception e)
      {
        RhinoApp.WriteLine(name + " failed: " + (e.InnerException ?? e).Message);
        return false;
      }
    }

    static bool Select(IEnumerable<RhinoObject> objects)
    {
      Objects.UnselectAll();
      foreach (var o in objects.ToList()) Objects.Select(o.Id, true);
      RhinoDoc.ActiveDoc.Views.Redraw();
      return true;
    }

    /// <summary>Meshes from the f lines (one per o or g group) and a polyline for each l line; they end up selected.</summary>
    static bool Import(string path)
    {
      // Only OBJ-style v, f, l, o and g lines are read, whatever the file's extension, whereas
      // Rhino's Import chooses a reader by file type.
      if (!File.Exists(path)) { RhinoApp.WriteLine("No such file: " + path); return false; }
      var points = new List<Point3d>();
      var ids = new List<Guid>();
      Mesh mesh = null;
      var meshIndex = new Dictionary<int, int>();
      int Index(string word)
      {
        int i = int.Parse(word.Split('/')[0], CultureInfo.InvariantCulture);
        return i < 0 ? points.Count + i : i - 1;
      }
      void AddMesh()
      {
        if (mesh != null) { mesh.Normals.ComputeNormals(); ids.Add(Objects.AddMesh(mesh)); }
        mesh = null;
        meshIndex.Clear();
      }
      foreach (var raw in File.ReadAllLines(path))
      {
        var w = raw.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) continue;
        if (w[0] == "v") points.Add(new Point3d(double.Parse(w[1], CultureInfo.InvariantCulture), double.Parse(w[2], CultureInfo.InvariantCulture), double.Parse(w[3], CultureInfo.InvariantCulture)));
        else if (w[0] == "o" || w[0] == "g") AddMesh();
        else if (w[0] == "l") ids.Add(Objects.AddCurve(new PolylineCurve(w.Skip(1).Select(x => points[Index(x)]))));
        else if (w[0] == "f")
        {
          mesh = mesh ?? new Mesh();
          var v = w.Skip(1).Select(x =>
          {
            int i = Index(x);
            if (!meshIndex.TryGetValue(i, out int m)) meshIndex[i] = m = mesh.Vertices.Add(points[i]);
            return m;
          }).ToArray();
          if (v.Length == 4) mesh.Faces.AddFace(v[0], v[1], v[2], v[3]);
          else for (int k = 1; k + 1 < v.Length; k++) mesh.Faces.AddFace(v[0], v[k], v[k + 1], v[k + 1]);
        }
      }
      AddMesh();
      ids.RemoveAll(id => id == Guid.Empty);
      foreach (var id in ids) RhinoApp.WriteLine("Imported " + Objects.Find(id).ObjectType + " " + id);
      var viewport = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport;
      viewport.ZoomBoundingBox(DisplayPipeline.ZoomExtentsBox(viewport));
      return Select(ids.Select(Objects.Find));
    }

    /// <summary>The selected objects, or all visible ones when none is selected.</summary>
    static bool Export(string path)
    {
      var objects = Objects.GetSelectedObjects(false, false).ToList();
      // With nothing selected this writes every object, whereas Rhino's Export asks for the
      // objects to export.
      if (objects.Count == 0) objects = Objects.GetObjectList(new ObjectEnumeratorSettings()).ToList();
      try { File.WriteAllText(path, Objects.ToObj(objects)); }
      catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
      {
        RhinoApp.WriteLine("Export failed: " + e.Message);
        return false;
      }
      RhinoApp.WriteLine(objects.Count + " objects exported to " + path);
      return true;
    }

    /// <summary>The Options dialog: one tab for each of the plug-in's option pages.</summary>
    void Options()
    {
      // Only the plug-in's own pages are shown, without any of the host settings that Rhino's
      // Options dialog holds.
      var pages = _plugIn?.GetOptionsPages().Where(p => p.PageControl != null).ToList() ?? new List<OptionsDialogPage>();
      using (var form = new Form { Text = "Options", Size = new Size(700, 560), StartPosition = FormStartPosition.CenterParent })
      {
        var tabs = new TabControl { Dock = DockStyle.Fill };
        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
        var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
        var defaults = new Button { Text = "Defaults", Visible = pages.Any(p => p.ShowDefaultsButton) };
        defaults.Click += (s, e) => { if (tabs.SelectedIndex >= 0) pages[tabs.SelectedIndex].OnDefaults(); };
        buttons.Controls.AddRange(new Control[] { cancel, ok, defaults });
        form.Controls.Add(tabs);
        form.Controls.Add(buttons);
        form.AcceptButton = ok;
        form.CancelButton = cancel;
        foreach (var page in pages)
        {
          var tab = new TabPage(page.EnglishPageTitle);
          page.PageControl.Dock = DockStyle.Fill;
          tab.Controls.Add(page.PageControl);
          tabs.TabPages.Add(tab);
          form.Shown += (s, e) => { page.OnCreateParent(tab.Handle); page.OnSizeParent(tab.ClientSize.Width, tab.ClientSize.Height); };
        }
        tabs.Selected += (s, e) => { if (e.TabPageIndex >= 0) pages[e.TabPageIndex].OnActivate(true); };
        if (pages.Count > 0) pages[0].OnActivate(true);
        if (form.ShowDialog(_window) == DialogResult.OK) foreach (var page in pages) page.OnApply();
      }
    }
  }
}
