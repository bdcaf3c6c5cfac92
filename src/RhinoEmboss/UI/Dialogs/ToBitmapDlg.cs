/*
 * Renders the mesh into a preview bitmap on a background worker, cropped by the box of a two-point
 * gumball and sized from the two numeric fields. Load and the accept button both read the fields
 * into size and call generatePreview. generatePreview builds a new From3DtoBitmap request and
 * starts the worker only when it is idle; otherwise the completed handler starts the latest
 * request. The close button can save the newest bitmap as a .bmp texture before closing.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;

using DevComponents.DotNetBar;

using RhinoEmboss.UI.Dialogs;
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Gumballs;

namespace RhinoEmboss.UI.Dialogs
{
  public partial class ToBitmapDlg : Form
  {
    readonly Gumball2Points gumball;
    readonly RhinoDoc doc;
    readonly Mesh mesh;
    Size size;

    /// <summary>
    /// Latest requested preview; each generatePreview replaces it, so it can differ from the object
    /// the worker is computing.
    /// </summary>
    From3DtoBitmap createProgressBitmap;

    public ToBitmapDlg(RhinoDoc doc, Mesh mesh)
    {
      InitializeComponent();
      this.doc = doc;
      this.mesh = mesh;
      size = new Size(256, 256);

      // The gumball starts around the mesh's bounding box on world XY, and its box later limits
      // every preview.
      gumball = new Gumball2Points(Plane.WorldXY, this.mesh.GetBoundingBox(true));
    }

    private void ToBitmapDlg_Load(object sender, EventArgs e)
    {
      gumball.ShowRectangle = true;
      gumball.EnableGumball = true;

      size.Height = (int)numParameter1.Value;
      size.Width = (int)numParameter0.Value;
      generatePreview();
    }

    private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      // Compute runs on the worker thread, so its progress events reach the bar through
      // progressChange, which marshals onto the UI thread. The computed object is the result, as
      // an accept pressed meanwhile replaces createProgressBitmap.
      ((From3DtoBitmap)e.Argument).Compute();
      e.Result = e.Argument;
    }

    private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // When Error is set, reading e.Result throws, so the latest request is used instead.
      From3DtoBitmap computed = e.Error == null ? (From3DtoBitmap)e.Result : createProgressBitmap;
      computed.onChange -= backgroundWorker_ProgressChanged;
      if (computed.Bitmap != null)
        imgPreview.BackgroundImage = computed.Bitmap;
      progressBar.Value = 0;
      // A preview asked for while this one was computed is computed now.
      if (computed != createProgressBitmap)
        backgroundWorker.RunWorkerAsync(createProgressBitmap);
    }

    private void ToBitmapDlg_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Turns off the gumball whichever button closed the dialog.
      gumball.EnableGumball = false;
    }

    private void onBtnAccept(object sender, EventArgs e)
    {
      size.Height = (int)numParameter1.Value;
      size.Width = (int)numParameter0.Value;
      generatePreview();
    }

    private void generatePreview()
    {
      createProgressBitmap = new From3DtoBitmap(
        doc.Views.ActiveView.ActiveViewport.ConstructionPlane(),
        gumball.GetBoundingBox(),
        mesh,
        size);
      createProgressBitmap.onChange += backgroundWorker_ProgressChanged;

      // RunWorkerAsync throws while the worker is busy, so a skipped request waits for the
      // completed handler.
      if (!backgroundWorker.IsBusy)
        backgroundWorker.RunWorkerAsync(createProgressBitmap);
    }

    private void onBtnClose(object sender, EventArgs e)
    {
      // Uses the latest request, which may still be computing; with no bitmap the dialog just
      // closes.
      if (createProgressBitmap.Bitmap != null)
      {
        InputBoxDlg test = new InputBoxDlg();
        test.Title = global::Resources.StringResources.sTexture_name;
        test.TopicText = global::Resources.StringResources.sPlease_type_a_name_for_this_new_texture;
        if (test.ShowDialog() == DialogResult.OK)
        {
          String textureName = test.InputText;
          // An empty name falls back to a GUID; a name such as stone gives stone.bmp in the temp
          // folder.
          if (String.IsNullOrEmpty(textureName))
            textureName = Guid.NewGuid().ToString();

          string nameFile = textureName + ".bmp";
          string targetPath = Path.Combine(RhinoEmbossPlugIn.ThePlugIn.TempFolder, nameFile);

          // Saves a copy rather than the bitmap the preview box is showing.
          Bitmap toSave = new Bitmap(createProgressBitmap.Bitmap);
          toSave.Save(targetPath);
          RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.AddNewTexture(targetPath);
        }
      }

      Close();
    }

    private void onBtnCancel(object sender, EventArgs e)
    {
      Close();
    }

    private void onBtnInfo(object sender, EventArgs e)
    {
      global::Resources.LocalizedScriptRunner.RunLocalizedScript("http://www.relief-tutorials.example/tutorial-en/");
    }
  }
}
