/*
 * Shows the plug-in's texture library as 50-pixel thumbnails and lets the user add textures by
 * file dialog or file drop, or delete selected ones. Each texture's name is both the image key in
 * the image list and the item's text and image key in the list view, so RefreshTextures rebuilds
 * both from the library together. Add and remove paths change the library first and then refresh
 * the view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using RhinoEmboss.Kernel.Libraries;

namespace RhinoEmboss.UI.Settings
{
  public partial class TextureManagerControl : UserControl
  {
    public TextureManagerControl()
    {
      InitializeComponent();
      imageList = new ImageList();
      this.listViewTextures.LargeImageList = imageList;
      // Thumbnails are scaled to 50 by 50 pixels in the large-icon view.
      this.listViewTextures.LargeImageList.ImageSize = new System.Drawing.Size(50, 50);
      this.listViewTextures.Scrollable = true;
    }

    public void RefreshTextures()
    {
      imageList.Images.Clear();
      listViewTextures.Items.Clear();
      // Both lists are already cleared, so a missing library or texture collection leaves the view
      // empty.
      if (RhinoEmbossPlugIn.ThePlugIn.TextureLibrary == null || RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.Textures == null)
        return;

      foreach (Texture texture in RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.Textures)
      {
        // Prepare list
        this.imageList.Images.Add(texture.Name, texture.Bitmap);
        this.listViewTextures.Items.Add(texture.Name, texture.Name);
      }
    }

    /// <summary>
    /// Drag & Drop
    /// </summary>
    private void OnDragEnter(object sender, DragEventArgs e)
    {
      // Accepts every drag as a copy; data that is not a file list gives null in OnDragDrop and is
      // ignored there.
      e.Effect = DragDropEffects.Copy;
    }

    /// <summary>
    /// Drag & Drop
    /// </summary>
    private void OnDragDrop(object sender, DragEventArgs e)
    {
      // counter counts dropped files and success counts files the library accepted; they match
      // only when nothing failed.
      int counter = 0, success = 0;
      var failedFile = new List<string>();
      string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);

      if (files == null)
        return;

      foreach (var file in files)
      {
        counter++;
        string textureName = Path.GetFileNameWithoutExtension(file);

        // A file whose name without extension already names a texture is not added and goes to
        // failedFile.
        if (!RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.ExistByName(textureName))
        {
          if (RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.AddNewTexture(file))
            success++;
          else
            failedFile.Add(file);
        }
        else
          failedFile.Add(file);
      }

      // For example, three dropped files with one name clash give counter 3 and success 2, so the
      // failure message lists that one path.
      if (counter == success)
        MessageBox.Show(string.Format("{0} {1} {2}", Resources.StringResources.sCongratulations, counter, Resources.StringResources.sFiles_added_to_the_library),
                        Resources.StringResources.sRhinoEmboss);
      else
      {
        string s = string.Empty;

        // Builds one line per failed file path.
        foreach (var elem in failedFile)
          s += elem + System.Environment.NewLine;

        MessageBox.Show(string.Format("{0}{1}", Resources.StringResources.sAll_the_files_are_added_except, s),
                        Resources.StringResources.sRhinoEmboss);
      }

      // Refreshes even after failures so files that were added still appear.
      RefreshTextures();
    }

    /// <summary>
    /// Add a texture
    /// </summary>
    private void OnAddTexture(Object sender, EventArgs e)
    {
      OpenFileDialog ofd1 = new OpenFileDialog();
      ofd1.Filter = Resources.StringResources.sImage_FilesjpggifbmppngjpegAll_Files;
      ofd1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
      ofd1.FilterIndex = 1;
      ofd1.Title = Resources.StringResources.sSelect_a_Texture;

      if (ofd1.ShowDialog() == DialogResult.OK)
      {
        string fileName = ofd1.FileName;

        if (string.IsNullOrEmpty(fileName))
          return;

        // Unlike drag and drop, a name clash here shows no message and skips the refresh.
        if (!RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.ExistByName(Path.GetFileNameWithoutExtension(fileName)))
        {
          bool ret = RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.AddNewTexture(fileName);
          if (!ret)
            MessageBox.Show(Resources.StringResources.sThere_is_a_problem_with_this_resource_file);
          RefreshTextures();
        }
      }

    }

    /// <summary>
    /// Remove a texture(s)
    /// </summary>
    private void OnRemoveTexture(Object sender, EventArgs e)
    {
      if (RhinoEmbossPlugIn.ThePlugIn.TextureLibrary == null || RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.Textures == null)
        return;

      var selectedItems = this.listViewTextures.SelectedItems;

      if (selectedItems.Count == 0)
        return;

      // Deletes by item text, which RefreshTextures set to the texture name.
      for (int i = 0; i < selectedItems.Count; i++)
      {
        // remove selected texture
        RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.DeleteByName(selectedItems[i].Text);
      }

      // Redraws the active document's views after deleting, then rebuilds the list.
      Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
      RefreshTextures();
    }
  }
}
