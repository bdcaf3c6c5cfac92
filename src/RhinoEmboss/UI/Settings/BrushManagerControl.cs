/*
 * User control that lists the plug-in's brush library as 50 by 50 thumbnails and lets the user
 * add, remove and place brushes. RefreshBrushes rebuilds the image list and list view from
 * BrushLibrary.Brushes and is called after every change. Brushes arrive in two ways: files dropped
 * onto the list go through BrushLibrary.AddNewBrush, and the add button turns picked curves into
 * named BrushTemplate objects that are saved. The remove button deletes the selected brush by
 * name, and a double-click puts that brush's curve into the active document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;


using Rhino;
using Rhino.PlugIns;
using Rhino.Commands;
using Rhino.UI;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Input;
using RhinoEmboss.UI.Dialogs;

namespace RhinoEmboss.UI.Settings
{
    public class BrushManagerControl : UserControl
    {
        #region Members
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.ListViewEx beListView1;
        private DevComponents.DotNetBar.ButtonX btnRemove;
        private DevComponents.DotNetBar.ButtonX btnAdd;
        /// <summary>
        /// Thumbnails are keyed by brush name, and list items point at them through the same key.
        /// </summary>
        private ImageList crtImageList;
        #endregion

        public BrushManagerControl()
        {
            InitializeComponent();
            crtImageList = new ImageList();
            beListView1.LargeImageList = crtImageList;
            // ImageSize is also the size RefreshBrushes asks each brush to render at, so changing
            // it changes both the display and the bitmap size.
            beListView1.LargeImageList.ImageSize = new Size(50, 50);
            beListView1.Scrollable = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.beListView1 = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.btnRemove = new DevComponents.DotNetBar.ButtonX();
            this.btnAdd = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // beListView1
            this.beListView1.AllowDrop = true;
            this.beListView1.Border.Class = "ListViewBorder";
            this.beListView1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.beListView1.Location = new System.Drawing.Point(0, 0);
            this.beListView1.Name = "beListView1";
            this.beListView1.Size = new System.Drawing.Size(392, 410);
            this.beListView1.TabIndex = 2;
            this.beListView1.UseCompatibleStateImageBehavior = false;
            this.beListView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.Add_Drag_Drop);
            this.beListView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.Add_Drag_Enter);
            this.beListView1.DoubleClick += new System.EventHandler(this.beListView1_DoubleClick);
            // btnRemove
            this.btnRemove.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnRemove.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnRemove.Image = global::Resources.ImageResources.ICO_TRASH1;
            this.btnRemove.Location = new System.Drawing.Point(33, 415);
            this.btnRemove.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(27, 26);
            this.btnRemove.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnRemove.TabIndex = 66;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // btnAdd
            this.btnAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnAdd.Image = global::Resources.ImageResources.ICO_ADD;
            this.btnAdd.Location = new System.Drawing.Point(0, 415);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(27, 26);
            this.btnAdd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnAdd.TabIndex = 65;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // BrushManagerControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.beListView1);
            this.Name = "BrushManagerControl";
            this.Size = new System.Drawing.Size(392, 446);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Rebuilds from scratch by clearing both collections first. A missing library or brush
        /// list therefore leaves the view empty rather than stale.
        /// </summary>
        public void RefreshBrushes()
        {
            crtImageList.Images.Clear();
            beListView1.Items.Clear();

            if (RhinoEmbossPlugIn.ThePlugIn.BrushLibrary == null || RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes == null)
                return;
            foreach (var brush in RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes)
            {
                // The name serves as both image key and item text. The item text is what the
                // remove and double-click handlers pass back to the library.
                crtImageList.Images.Add(brush.Name, brush.GetBitmap(crtImageList.ImageSize));
                beListView1.Items.Add(brush.Name, brush.Name);

            }
        }

        #region Event Handlers

        private void Add_Drag_Enter(object sender, DragEventArgs e)
        {
            // Copy is offered for any dragged data, and Add_Drag_Drop returns early when the data
            // holds no file list.
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Each dropped file becomes a brush named after its file name without extension. For
        /// example, dropping files named star and ring while a brush named star already exists
        /// gives filescount 2 and savecount 1. The star file is then listed as not added.
        /// </summary>
        private void Add_Drag_Drop(object sender, DragEventArgs e)
        {
            int filescount = 0;
            int savecount = 0;

            List<string> badsaves = new List<string>();
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (files == null)
                return;

            foreach (string file in files)
            {
                filescount++;
                string name = Path.GetFileNameWithoutExtension(file);

                // Existing names are never overwritten here. A name clash counts as a failure,
                // just like a false return from AddNewBrush.
                if (!RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.ExistByName(name))
                {
                    if (RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.AddNewBrush(file))

                        savecount++;
                    else
                        badsaves.Add(file);
                }
                else
                    badsaves.Add(file);
            }

            // With an empty file list both counters are zero, so the success message reports 0
            // files.
            if (filescount == savecount)
            {
                MessageBox.Show(String.Format(
                    "{0}, {1} {2}", global::Resources.StringResources.sCongratulations, filescount, global::Resources.StringResources.sFiles_added_to_the_library), global::Resources.StringResources.sRhinoEmboss);
            }
            else
            {
                string nosaved = string.Empty;
                foreach (string file in badsaves)
                    nosaved += file + ';' + '\r';

                MessageBox.Show(String.Format(
                    "{0}:\r\r{1}", global::Resources.StringResources.sAll_the_files_are_added_except, nosaved), global::Resources.StringResources.sRhinoEmboss);
            }

            RefreshBrushes();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            Rhino.RhinoApp.ReleaseMouseCapture();
            ObjRef[] objrefs;
            RhinoGet.GetMultipleObjects(global::Resources.StringResources.sSelect_Curves, false, ObjectType.Curve, out objrefs);
            if (objrefs == null)
                return;
            foreach (var objref in objrefs)
            {
                if (objref.Geometry() != null)
                {
                    if (objref.Geometry() is Curve)
                    {
                        // Each picked curve gets its own name prompt, prefilled by
                        // GetNewBrushName.
                        InputBoxDlg inputDlg = new InputBoxDlg()
                     {
                         Title = global::Resources.StringResources.sRhinoEmboss,
                         TopicText = global::Resources.StringResources.sPlease_type_a_name,
                         InputText = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.GetNewBrushName(),
                     };

                        inputDlg.ShowDialog(Rhino.RhinoApp.MainApplicationWindow);
                        if (inputDlg.DialogResult == DialogResult.OK)
                        {
                            // Answering No to the overwrite question skips only this curve, and
                            // the loop moves on to the next pick.
                            if (RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.ExistByName(inputDlg.InputText))
                            {
                                if (MessageBox.Show(global::Resources.StringResources.sThis_brush_already_exists_do_you_want_to_overwrite_it, global::Resources.StringResources.sRhinoEmboss, MessageBoxButtons.YesNo) == DialogResult.No)
                                    continue;
                            }

                            var brush = new Kernel.BrushTemplate(objref.Geometry() as Curve, inputDlg.InputText);
                            brush.Save();
                            // The list is rebuilt after each saved brush, so it refreshes once per
                            // accepted curve.
                            RefreshBrushes();
                        }
                    }
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // When more than one item is selected nothing happens, so the delete loop below runs
            // at most once.
            if(beListView1.SelectedItems.Count>1)//only one element selector
                return;
            
            if (MessageBox.Show(string.Format(
               "{0} {1} {2}?", global::Resources.StringResources.sAre_you_sure_to_delete, beListView1.SelectedItems.Count, global::Resources.StringResources.sBrushes), 
               string.Format(
               "{0} {1} {2}?", global::Resources.StringResources.sRhinoEmboss, global::Resources.StringResources.sDelete, global::Resources.StringResources.sBrushes), 
               MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            

            for (int i = 0; i < beListView1.SelectedItems.Count; i++)
            {
                string name = beListView1.SelectedItems[i].Text;
                RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.DeleteByName(name);
            }
            RefreshBrushes();
        }

        private void beListView1_DoubleClick(object sender, EventArgs e)
        {
            if(RhinoEmbossPlugIn.ThePlugIn.BrushLibrary==null ||
                RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes==null)
                return;
            var lstitems=beListView1.SelectedItems;
            if(lstitems.Count==0)
                return;


            // Only the first selected item is used, and its text is the brush name looked up in
            // the library.
            ListViewItem lsvItem = lstitems[0];
            Curve crvBrush = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.FindByName(lsvItem.Text).Curve;
            if (crvBrush == null)
                return;
            // The curve is added to the active document rather than to one passed in by a command,
            // and the views are redrawn to show it.
            RhinoDoc.ActiveDoc.Objects.AddCurve(crvBrush);
            Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
        }
        #endregion
    }
}
