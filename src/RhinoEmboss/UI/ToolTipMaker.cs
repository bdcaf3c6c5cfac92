using System.Windows.Forms;

namespace RhinoEmboss.UI
{
  /// <summary>
  /// Gives the hover-text component shared by the plug-in's dialogs and panel rows.
  /// </summary>
  public static class ToolTipMaker
  {
    public static ToolTip GetToolTip()
    {
      return new ToolTip { AutoPopDelay = 5000, InitialDelay = 500, ReshowDelay = 100, ShowAlways = true };
    }
  }
}
