// The host's part for running the plug-in here: the main window with its command line (history
// above a one-line input), a dock area for panels and one top viewport.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Rhino;
using Rhino.Display;
using Rhino.UI;

namespace RhinoHost
{
  class MainWindow : Form
  {
    readonly ConcurrentQueue<string> _typed = new ConcurrentQueue<string>();
    readonly Queue<string> _pending = new Queue<string>();
    readonly TextBox _history = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
    readonly TextBox _input = new TextBox { Dock = DockStyle.Bottom };
    readonly TabControl _dock = new TabControl { Dock = DockStyle.Right, Width = 360 };
    readonly Viewport _viewport = new Viewport { Dock = DockStyle.Fill };
    readonly Host _host;
    bool _busy, _closed;

    public MainWindow(string pluginPath)
    {
      Text = "Rhino";
      Size = new Size(1200, 800);
      var commandLine = new Panel { Dock = DockStyle.Top, Height = 140 };
      commandLine.Controls.Add(_history);
      commandLine.Controls.Add(_input);
      Controls.Add(_viewport);
      Controls.Add(_dock);
      Controls.Add(commandLine);
      _input.KeyDown += (s, e) =>
      {
        if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape) return;
        _typed.Enqueue(e.KeyCode == Keys.Escape ? "Esc" : _input.Text);
        _input.Clear();
        e.SuppressKeyPress = true;
      };

      RhinoApp.HostWindow = this;
      RhinoApp.History = line => OnUi(() => _history.AppendText(line + Environment.NewLine));
      RhinoApp.ReadLine = ReadLine;
      RhinoApp.RunLine = line => _host.Run(line);
      RhinoView.Invalidate = () => OnUi(_viewport.Invalidate);
      Panels.Show = ShowPanel;
      Application.Idle += (s, e) => RhinoApp.RaiseIdle();

      _host = new Host(this);
      var timer = new System.Windows.Forms.Timer { Interval = 50 };
      timer.Tick += (s, e) =>
      {
        if (_busy || !_typed.TryDequeue(out string line)) return;
        _busy = true;
        try { _host.Run(line); }
        finally { _busy = false; _pending.Clear(); }
      };
      Shown += (s, e) =>
      {
        _host.Load(pluginPath);
        timer.Start();
        _input.Focus();
      };
      FormClosing += (s, e) => { _closed = true; _host.Shutdown(); };
      if (Console.IsInputRedirected)
        new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) _typed.Enqueue(l); }) { IsBackground = true }.Start();
    }

    void OnUi(Action a)
    {
      if (IsDisposed) return;
      if (InvokeRequired) BeginInvoke(a); else a();
    }

    /// <summary>Words typed after a command's name answer its first prompts.</summary>
    internal void SetPending(IEnumerable<string> words)
    {
      _pending.Clear();
      foreach (var w in words) _pending.Enqueue(w);
    }

    /// <summary>The next typed line, waiting for it while the window stays alive; null when the window closed.</summary>
    string ReadLine(string prompt)
    {
      RhinoApp.WriteLine(prompt);
      while (true)
      {
        if (_pending.Count > 0) return _pending.Dequeue();
        if (_typed.TryDequeue(out string line)) return line;
        if (_closed) return null;
        if (!InvokeRequired) Application.DoEvents();
        Thread.Sleep(10);
      }
    }

    void ShowPanel(Control panel, string caption)
    {
      TabPage page = null;
      foreach (TabPage p in _dock.TabPages) if (p.Controls.Contains(panel)) page = p;
      if (page == null)
      {
        page = new TabPage(caption);
        panel.Dock = DockStyle.Fill;
        page.Controls.Add(panel);
        _dock.TabPages.Add(page);
      }
      _dock.SelectedTab = page;
      panel.Show();
    }
  }

  /// <summary>The top viewport: draws through the display pipeline and hands its mouse events to the mouse callbacks.</summary>
  class Viewport : Control
  {
    public Viewport() { DoubleBuffered = true; BackColor = Color.FromArgb(190, 190, 190); }
    static RhinoView View => RhinoDoc.ActiveDoc.Views.ActiveView;
    protected override void OnPaint(PaintEventArgs e)
    {
      View.ActiveViewport.Size = ClientSize;
      if (RhinoView.EnableDrawing) DisplayPipeline.Draw(e.Graphics, View.ActiveViewport);
    }
    void Mouse(int kind, MouseEventArgs e) => MouseCallback.Raise(kind, new MouseCallbackEventArgs(View, e.Button, e.Location));
    protected override void OnMouseDown(MouseEventArgs e) => Mouse(0, e);
    protected override void OnMouseMove(MouseEventArgs e) => Mouse(1, e);
    protected override void OnMouseUp(MouseEventArgs e) => Mouse(2, e);
    protected override void OnResize(EventArgs e) { base.OnResize(e); Invalidate(); }
  }
}
