namespace RhinoEmboss.UI.Selectors
{
  partial class TextureSelectorDlg
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ImageList imageListTextures;
    private System.Windows.Forms.ListView listViewTextures;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.imageListTextures = new System.Windows.Forms.ImageList(this.components);
      this.listViewTextures = new System.Windows.Forms.ListView();
      this.SuspendLayout();
      // 
      // imageListTextures
      // 
      this.imageListTextures.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
      this.imageListTextures.ImageSize = new System.Drawing.Size(50, 50);
      this.imageListTextures.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // listViewTextures
      // 
      this.listViewTextures.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listViewTextures.LargeImageList = this.imageListTextures;
      this.listViewTextures.MultiSelect = false;
      this.listViewTextures.Name = "listViewTextures";
      this.listViewTextures.TabIndex = 0;
      this.listViewTextures.UseCompatibleStateImageBehavior = false;
      this.listViewTextures.DoubleClick += new System.EventHandler(this.listViewTextures_DoubleClick);
      // 
      // TextureSelectorDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(330, 271);
      this.Controls.Add(this.listViewTextures);
      this.Name = "TextureSelectorDlg";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Texture Selector";
      this.Load += new System.EventHandler(this.TextureSelectorDlg_Load);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
