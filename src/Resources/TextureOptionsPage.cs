/*
 * Hosts the texture manager control as a page of Rhino's Options dialog and resizes it to whatever
 * area the dialog gives. The control's list is rebuilt each time the page is activated. Apply,
 * defaults and help defer to the base page.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Rhino;
using Rhino.UI;
using RhinoEmboss.UI.Settings;

namespace Resources
{
  /// <summary>
  /// Page in the Rhino Options dialog for texture management
  /// </summary>
  class TextureOptionsPage : OptionsDialogPage
  {
    readonly TextureManagerControl textureManagerControl = new TextureManagerControl();

    /// <summary>
    /// Creates a new instance of <see cref="TextureOptionsPage" />.
    /// </summary>
    public TextureOptionsPage() : base("TextureManager")
    {
    }

    public override Control PageControl
    {
      get
      {
        return textureManagerControl;
      }
    }

    public override bool ShowDefaultsButton
    {
      get
      {
        // Asks the dialog to show a Defaults button, though OnDefaults only calls the base.
        return true;
      }
    }

    public override bool OnActivate(bool active)
    {
      // Rebuilds the list on every activation so it matches the library's current contents.
      textureManagerControl.RefreshTextures();
      return base.OnActivate(active);
    }

    public override void OnCreateParent(IntPtr hwndParent)
    {

    }

    public override void OnSizeParent(int cx, int cy)
    {
      // The control fills the full client size passed by the dialog.
      textureManagerControl.Width = cx;
      textureManagerControl.Height = cy;
    }

    public override bool OnApply()
    {
      return base.OnApply();
    }

    public override void OnDefaults()
    {
      base.OnDefaults();
    }

    public override void OnHelp()
    {
      base.OnHelp();
    }
  }
}
