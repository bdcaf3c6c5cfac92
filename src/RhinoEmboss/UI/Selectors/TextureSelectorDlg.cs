using System;
using System.Windows.Forms;
using RhinoEmboss.Kernel.Libraries;

namespace RhinoEmboss.UI.Selectors
{
  /// <summary>
  /// Lists the plug-in's texture library as 50x50 thumbnails. Double-click sets TextureFileName to
  /// the picked texture's name and closes; closing otherwise leaves it empty.
  /// </summary>
  public partial class TextureSelectorDlg : Form
  {
    private string _textureFileName = string.Empty;

    public TextureSelectorDlg()
    {
      InitializeComponent();
    }

    ///<summary>Name of the selected texture in the library, empty when none was picked</summary>
    public string TextureFileName
    {
      get { return _textureFileName; }
    }

    private void TextureSelectorDlg_Load(object sender, EventArgs e)
    {
      this.Text = Resources.StringResources.sTexture_Selector;
      if (RhinoEmbossPlugIn.ThePlugIn.TextureLibrary == null || RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.Textures == null)
        return;

      foreach (Texture texture in RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.Textures)
      {
        imageListTextures.Images.Add(texture.Name, texture.Bitmap);
        listViewTextures.Items.Add(texture.Name, texture.Name);
      }
    }

    private void listViewTextures_DoubleClick(object sender, EventArgs e)
    {
      if (listViewTextures.SelectedItems.Count < 1)
        return;

      _textureFileName = listViewTextures.SelectedItems[0].Text;
      this.Close();
    }
  }
}
