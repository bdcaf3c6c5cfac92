using System;
using System.Windows.Forms;
using RhinoEmboss.Kernel;
using Resources;

namespace RhinoEmboss.UI.Dialogs
{
  /// <summary>
  /// Edits a brush profile with a ProfileControl; a null brush starts a new one. OK stores the brush
  /// in the plug-in's brush library under the typed name.
  /// </summary>
  public partial class BrushEditorDlg : Form
  {
    public BrushEditorDlg(BrushTemplate brush)
    {
      InitializeComponent();
      profileControl.Brush = brush;
      textBoxName.Text = brush != null ? brush.Name : RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.GetNewBrushName();
    }

    private void BrushEditorDlg_Load(object sender, EventArgs e)
    {
      this.Text = StringResources.sBrush_Editor;
      labelName.Text = StringResources.sName;
      buttonOK.Text = StringResources.sOK;
      buttonCancel.Text = StringResources.sCancel;
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      BrushTemplate brush = profileControl.Brush;
      // No valid curve or no name: the dialog stays open.
      if (brush == null || string.IsNullOrEmpty(textBoxName.Text))
        return;

      brush.Name = textBoxName.Text;
      RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.SaveOrReplace(brush);
      this.DialogResult = DialogResult.OK;
      this.Close();
    }
  }
}
