/*
 * Fills a list view with a new-project entry, then one entry with an 80x60 preview for each mesh
 * in the given list whose user dictionary has an "Emboss" key. Double-clicking an existing entry
 * stores its mesh in SelectedMeshObject before the control closes; otherwise that field is left as
 * it was.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RhinoEmboss.Kernel.Tools;
using Rhino.DocObjects;
using RhinoEmboss.UI.Controls;
using Rhino.Geometry;
using Resources;

namespace RhinoEmboss.Commands.EmbossControls
{
    public partial class ProjectSelectorUserControl : RhinoEmbossUserControl
    {
        private readonly List<MeshObject> _meshes;
        public MeshObject SelectedMeshObject;

        public ProjectSelectorUserControl(List<MeshObject> meshes)
        {
            InitializeComponent();
            _meshes = meshes;
        }

        private void ProjectSelectorUserControl_Load(object sender, EventArgs e)
        {
            imageListPreview.Images.Add(StringResources.sNewProject, ImageResources.Relief_NewProjectIco);
            // The text must equal sNewProject, because the double-click handler recognizes this
            // entry by its text.
            ListViewItem item = listViewProjects.Items.Add(string.Empty, StringResources.sNewProject, StringResources.sNewProject);

            for (int i = 0; i < _meshes.Count; i++)
            {
                MeshObject mesh = _meshes[i];

                Mesh meshGeom = mesh.Geometry as Mesh;
                if (meshGeom == null) continue;

                if (!meshGeom.UserDictionary.ContainsKey("Emboss"))
                    continue;

                // Numbers use the index in the full list, so skipped meshes leave gaps: emboss
                // meshes at indices 0 and 2 are labelled 1 and 3. The label also serves as the
                // image key.
                string sOperation = string.Format(StringResources.sProject + " {0}", i + 1);

                Bitmap previewImage;
                Graphical.GetPreviewImage(mesh.Id, 80, 60, out previewImage); //ratio 4:3 : 80:60

                imageListPreview.Images.Add(sOperation, previewImage);

                ListViewItem item2 = new ListViewItem(sOperation, sOperation);
                ListViewItem newItem = listViewProjects.Items.Add(item2);
                // The double-click handler reads this Tag back as the selected mesh.
                item2.Tag = mesh;
            }
        }

        private void listViewProjects_DoubleClick(object sender, EventArgs e)
        {
            //user clicked a new project
            if (listViewProjects.SelectedItems.Count > 0)
            {
                if (listViewProjects.SelectedItems[0].Text == StringResources.sNewProject)
                {
                    KillControl(true);
                }
                else
                {
                    object tag = listViewProjects.SelectedItems[0].Tag;
                    SelectedMeshObject = tag as MeshObject;
                }
            }

            KillControl(true);
        }
    }
}
