/*
 * Rhino command that asks the user to pick one mesh and opens a ToBitmapDlg on that mesh over
 * Rhino's main window, returning success once Show returns.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Resources;
using RhinoEmboss.UI.Dialogs;

namespace RhinoEmboss.Commands
{
    /// <summary>
    /// Makes a texture from a mesh's heights and adds it to the texture library.
    /// </summary>
    [System.Runtime.InteropServices.Guid("fcbfeb10-b384-4fc9-86b5-331673985617")]
    public class RhinoEmbossTextures : Command
    {
        private static RhinoEmbossTextures _instance;

        public RhinoEmbossTextures()
        {
            _instance = this;
        }

        ///<summary>The only instance of the RhinoEmbossTextures command.</summary>
        public static RhinoEmbossTextures TheCommand
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return StringResources.comRhinoEmbossTextures; }
        }

        public override string LocalName
        {
            get { return StringResources.comRhinoEmbossTextures; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef meshRef;
            // Passing false for acceptNothing requires a pick. The Result returned here is
            // ignored, and the null check below is what detects a cancelled pick.
            RhinoGet.GetOneObject(StringResources.sSelect_a_mesh, false, ObjectType.Mesh, out meshRef);
            // A null meshRef means nothing was picked, so the command fails without opening the
            // dialog.
            if (meshRef == null)
                return Result.Failure;

            // Mesh() takes the mesh geometry from the picked object reference.
            new ToBitmapDlg(doc, meshRef.Mesh()).Show(RhinoApp.MainWindow());
            return Result.Success;
        }
    }
}
