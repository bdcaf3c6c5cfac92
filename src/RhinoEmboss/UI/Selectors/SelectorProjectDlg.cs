/*
 * Modal picker that shows a New Project tile followed by one preview tile for each given object
 * whose geometry carries the project key. On Load, each preview bitmap is rendered at the image
 * list's 80 by 60 size and linked to its list item by key, with the RhinoObject stored in the
 * item's Tag. A double click reads that Tag into SelectedRhinoObject and closes the form, so
 * callers read the field after the dialog returns. Dispose frees the rendered bitmaps along with
 * the designer components.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Drawing;

using System.Drawing.Imaging;
using DevComponents.DotNetBar;
using Rhino.DocObjects;
using RhinoEmboss.Kernel.Tools;
using Rhino.UI;
using RhinoEmboss.Kernel;
using RhinoEmboss.Commands;
using RhinoEmboss.UI.Controls;
using Resources;

namespace RhinoEmboss.UI.Selectors
{
    /// <summary>
    /// Lists the given projects as preview tiles after a leading New Project tile;
    /// SelectedRhinoObject holds the choice.
    /// </summary>
    public class SelectorProjectDlg : Form
    {
        /// <summary>
        /// The candidate objects as passed in; this list is only read, never changed.
        /// </summary>
        readonly List<RhinoObject> _rhinoObjects;
        // The rendered previews, freed with the dialog, since the image list does not free them.
        readonly List<Bitmap> _previews = new List<Bitmap>();
        /// <summary>
        /// Set by OnDoubleClick; remains null unless a project tile was double-clicked.
        /// </summary>
        public RhinoObject SelectedRhinoObject;
        private IContainer components;
        public System.Windows.Forms.ImageList imageListPreview;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        public System.Windows.Forms.ListView listViewProjects;

        public SelectorProjectDlg(List<RhinoObject> meshes)
        {
            InitializeComponent();
            _rhinoObjects = meshes;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Add list items
            Text = StringResources.sProjects;
            // Initial setup of larege icons view
            // The first one is adding new project icon
            imageListPreview.Images.Add(StringResources.sNewProject, ImageResources.Relief_NewProjectIco);
            // The empty first argument is the item name; the visible text and the image key are
            // both sNewProject, and OnDoubleClick matches on that text.
            listViewProjects.Items.Add(string.Empty, StringResources.sNewProject, StringResources.sNewProject);

            // Keys use the list index plus one, so skipped objects leave gaps. Example: if the
            // second of three objects lacks the key, the tiles are named sProject plus 1 and
            // sProject plus 3.
            for (int i = 0; i < _rhinoObjects.Count; i++)
            {
                var meshobj = _rhinoObjects[i];
                if (meshobj.Geometry != null)
                {
                    if (meshobj.Geometry.UserDictionary.ContainsKey(ProjectUserDictionary.PrimaryKey()))
                    {
                        string key = string.Format("{0}{1}", StringResources.sProject, i + 1);
                        Bitmap imgBitmap;
                        // GetPreviewImage renders a preview of the object, looked up by its Id, at
                        // the image list's size.
                        Graphical.GetPreviewImage(meshobj.Id, imageListPreview.ImageSize.Width, imageListPreview.ImageSize.Height, out imgBitmap);
                        imageListPreview.Images.Add(key, imgBitmap);
                        _previews.Add(imgBitmap);
                        // The item's image key equals its text key, which ties the tile to the
                        // preview added just above.
                        ListViewItem item = new ListViewItem(key, key);
                        listViewProjects.Items.Add(item);
                        // The object is stored in Tag, and OnDoubleClick casts it back.
                        item.Tag = meshobj;
                    }
                }
            }
        }

        /// <summary>
        /// SelectedRhinoObject is set only for a project tile; it stays null for the New Project
        /// tile or an empty selection, and the dialog closes in every case.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            // With nothing selected, the dialog still closes and SelectedRhinoObject stays null.
            if (listViewProjects.SelectedItems.Count > 0)
            {
                if (listViewProjects.SelectedItems[0].Text == StringResources.sNewProject)
                {
                    Close();
                     
                }
                else
                {
                    SelectedRhinoObject = listViewProjects.SelectedItems[0].Tag as RhinoObject;
                }
            }
            Close();
       
        }

        /// <summary>
        /// The _previews bitmaps are freed only when disposing is true, together with the designer
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                _previews.ForEach(preview => preview.Dispose());
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectorProjectDlg));
            this.imageListPreview = new System.Windows.Forms.ImageList(this.components);
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.listViewProjects = new System.Windows.Forms.ListView();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListPreview
            // 
            this.imageListPreview.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListPreview.ImageSize = new System.Drawing.Size(80, 60);
            this.imageListPreview.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.listViewProjects);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(351, 102);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 1;
            this.panelEx1.Text = "panelEx1";
            // 
            // listViewProjects
            // 
            this.listViewProjects.LargeImageList = this.imageListPreview;
            this.listViewProjects.Location = new System.Drawing.Point(10, 7);
            this.listViewProjects.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.listViewProjects.Name = "listViewProjects";
            this.listViewProjects.Size = new System.Drawing.Size(331, 88);
            this.listViewProjects.TabIndex = 1;
            this.listViewProjects.UseCompatibleStateImageBehavior = false;
            this.listViewProjects.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // SelectorProjectDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(351, 102);
            this.Controls.Add(this.panelEx1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "SelectorProjectDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Relief And Emboss Project";
            this.Load += new System.EventHandler(this.OnLoad);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        


    }
}
