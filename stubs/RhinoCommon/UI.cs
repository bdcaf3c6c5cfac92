// Stand-in for the Rhino host's library (RhinoCommon): mouse callbacks fed by the host's viewport,
// dock panels shown by the host, option pages shown in the host's Options dialog, message boxes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Rhino.Display;
using Rhino.PlugIns;

namespace Rhino.UI
{
  public class MouseCallbackEventArgs : System.ComponentModel.CancelEventArgs
  {
    internal MouseCallbackEventArgs(RhinoView view, MouseButtons button, Point viewportPoint) { View = view; Button = button; ViewportPoint = viewportPoint; }
    public RhinoView View { get; }
    public MouseButtons Button { get; }
    public Point ViewportPoint { get; }
  }

  public abstract class MouseCallback
  {
    internal static readonly List<MouseCallback> Active = new List<MouseCallback>();
    public bool Enabled
    {
      get => Active.Contains(this);
      set { Active.Remove(this); if (value) Active.Add(this); }
    }
    protected virtual void OnMouseDown(MouseCallbackEventArgs e) { }
    protected virtual void OnMouseMove(MouseCallbackEventArgs e) { }
    protected virtual void OnMouseUp(MouseCallbackEventArgs e) { }
    /// <summary>Called by the host's viewport: 0 down, 1 move, 2 up. True when a callback cancelled it.</summary>
    internal static bool Raise(int kind, MouseCallbackEventArgs e)
    {
      foreach (var cb in Active.ToArray())
      {
        if (kind == 0) cb.OnMouseDown(e); else if (kind == 1) cb.OnMouseMove(e); else cb.OnMouseUp(e);
      }
      return e.Cancel;
    }
  }

  public static class Panels
  {
    static readonly Dictionary<Guid, Tuple<Type, string>> _registered = new Dictionary<Guid, Tuple<Type, string>>();
    static readonly Dictionary<Guid, Control> _open = new Dictionary<Guid, Control>();
    /// <summary>Host hook: shows the panel control with its caption in the dock area.</summary>
    internal static Action<Control, string> Show;
    /// <summary>
    /// The plug-in and icon are ignored in this stub; RhinoCommon registers the panel for that
    /// plug-in and shows the icon on its tab.
    /// </summary>
    public static void RegisterPanel(PlugIn plugin, Type panelType, string caption, Icon icon) => _registered[panelType.GUID] = Tuple.Create(panelType, caption);
    public static bool IsPanelVisible(Guid panelId) => _open.TryGetValue(panelId, out Control c) && !c.IsDisposed && c.Visible;
    public static void OpenPanel(Guid panelId)
    {
      if (!_registered.TryGetValue(panelId, out var p)) return;
      if (!_open.TryGetValue(panelId, out Control c) || c.IsDisposed) _open[panelId] = c = (Control)Activator.CreateInstance(p.Item1);
      Show?.Invoke(c, p.Item2);
    }
    /// <summary>
    /// The sibling id is ignored here and the panel opens on its own; RhinoCommon docks it as a tab
    /// beside the existing panel.
    /// </summary>
    public static bool OpenPanelAsSibling(Guid panelId, Guid existingSiblingId)
    {
      OpenPanel(panelId);
      return _open.ContainsKey(panelId);
    }
  }

  public static class Dialogs
  {
    public static DialogResult ShowMessageBox(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon) =>
      MessageBox.Show(RhinoApp.MainWindow(), message, title, buttons, icon);
  }

  public abstract class StackedDialogPage
  {
    protected StackedDialogPage(string englishPageTitle) { EnglishPageTitle = englishPageTitle; }
    internal string EnglishPageTitle { get; }
    public abstract Control PageControl { get; }
    public virtual void OnCreateParent(IntPtr hwndParent) { }
    public virtual void OnSizeParent(int width, int height) { }
    public virtual bool OnActivate(bool active) => true;
    public virtual bool OnApply() => true;
    public virtual void OnDefaults() { }
    public virtual void OnHelp() { }
    public virtual bool ShowDefaultsButton => false;
  }

  public abstract class OptionsDialogPage : StackedDialogPage
  {
    protected OptionsDialogPage(string englishPageTitle) : base(englishPageTitle) { }
  }
}
