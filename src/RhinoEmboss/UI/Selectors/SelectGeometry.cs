/*
 * A Rhino form control that lets the user pick either an image file or document objects, and
 * reports each pick. On Load, the button's text is set from GeometryType. A click either runs
 * Rhino's multiple-object prompt and passes the result to LoadRhinoPreSelectedGeometry, or opens a
 * file dialog and stores the chosen path in ImagePath. Both paths write what was taken into the
 * label and can raise SelectedGeometry with the Flip setting. Object picks keep their ids in the
 * list exposed by ObjectsID; ResetControl empties that list along with the path and the label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using RhinoEmboss.Kernel.Libraries;

namespace RhinoEmboss.UI.Selectors
{
    /// <summary>
    /// Picker: its button takes an image file (GeometryType.Image) or objects of the document, its label
    /// names what was taken, and SelectedGeometry is raised after each pick.
    /// </summary>
    public partial class SelectGeometry : UserControl
    {
        /// <summary>
        /// Each object pick replaces this with a new list, so a reference taken earlier from
        /// ObjectsID keeps the old ids, while ResetControl clears the current list in place.
        /// </summary>
        private List<Guid> _objectsID = new List<Guid>();

        /// <summary>
        /// The args are built only from Flip, so a handler must read ObjectsID or ImagePath from
        /// this control to learn what was picked.
        /// </summary>
        public event EventHandler<GeometryArgs> SelectedGeometry;

        public SelectGeometry()
        {
            InitializeComponent();
        }

        #region Designer properties

        public CurveType CurveType { get; set; }
        public string CustomDisplayText { get; set; }
        public string CustomToolTipBottomLeftText { get; set; }
        public string CustomToolTipBottomRightText { get; set; }
        public string CustomToolTipMainText { get; set; }
        public string CustomToolTipTopLeftText { get; set; }
        public string CustomToolTipTopRightText { get; set; }
        public bool Flip { get; set; }
        /// <summary>
        /// Image sends a click to the file dialog and sets the image button text; every other value
        /// uses object selection.
        /// </summary>
        public GeometryType GeometryType { get; set; }
        public bool HideElements { get; set; }
        /// <summary>
        /// Holds the chosen file's full path after an image pick, and is null after ResetControl.
        /// </summary>
        public string ImagePath { get; set; }
        public bool LoadDefaultElement { get; set; }
        public bool LockElements { get; set; }
        public bool QuantityInterval { get; set; }
        public uint QuantityToSelect { get; set; }
        public bool Required { get; set; }
        public bool ShowFlipButton { get; set; }
        public bool ShowTextInViewport { get; set; }
        public bool SubObjectSelection { get; set; }
        public Texture Texture { get; set; }
        public bool WorkAsButton { get; set; }

        #endregion

        public List<Guid> ObjectsID
        {
            get { return _objectsID; }
        }

        /// <summary>
        /// Takes the given objects, or the document's selection when objRefs is null, and raises
        /// SelectedGeometry when asked and something was taken.
        /// </summary>
        public void LoadRhinoPreSelectedGeometry(ObjRef[] objRefs, bool raiseEvent)
        {
            // A null objRefs takes the document's current selection; otherwise each ObjRef is
            // resolved to its object's id. Either way the previous ids are replaced, not merged.
            _objectsID = objRefs == null
                ? RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false).Select(o => o.Id).ToList()
                : objRefs.Select(o => o.Object().Id).ToList();
            // The label shows the count, then a space, then a resource word, so three objects give
            // "3 " plus that word, and an empty pick still writes "0 " plus it.
            labelSelection.Text = _objectsID.Count + " " + global::Resources.StringResources.sObjects;
            // Nothing is raised for an empty pick or when raiseEvent is false, so code can fill
            // the control without notifying handlers.
            if (raiseEvent && _objectsID.Count > 0 && SelectedGeometry != null)
                SelectedGeometry(this, new GeometryArgs(Flip));
        }

        public void ResetControl()
        {
            ImagePath = null;
            _objectsID.Clear();
            labelSelection.Text = string.Empty;
        }

        /// <summary>
        /// Runs when the control loads, so GeometryType must be set by then for the button text to
        /// match the mode.
        /// </summary>
        private void SelectGeometry_Load(object sender, EventArgs e)
        {
            buttonSelect.Text = GeometryType == GeometryType.Image
                ? global::Resources.StringResources.sSelect_an_image
                : global::Resources.StringResources.sSelect_objects;
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            // In object mode, a cancelled or failed prompt leaves the previous ids and label
            // untouched.
            if (GeometryType != GeometryType.Image)
            {
                ObjRef[] objRefs;
                // acceptNothing is false, so the prompt succeeds only when at least one object is
                // picked.
                if (RhinoGet.GetMultipleObjects(global::Resources.StringResources.sSelect_objects, false, ObjectType.AnyObject, out objRefs) == Result.Success)
                    LoadRhinoPreSelectedGeometry(objRefs, true);
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog { Filter = global::Resources.StringResources.sImage_FilesjpggifbmppngjpegAll_Files };
            // A cancelled dialog keeps the previous ImagePath and label.
            if (dialog.ShowDialog() != DialogResult.OK) return;
            ImagePath = dialog.FileName;
            // The label shows only the file name while ImagePath keeps the full path; the event
            // follows whenever there is a handler.
            labelSelection.Text = Path.GetFileName(ImagePath);
            if (SelectedGeometry != null) SelectedGeometry(this, new GeometryArgs(Flip));
        }
    }
}
