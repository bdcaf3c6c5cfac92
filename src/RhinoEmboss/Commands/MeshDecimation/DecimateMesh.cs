/*
 * Hidden Rhino command, run by the name RhDecimateMesh, that prompts for one mesh and then for a
 * reduction factor between 0 and 1. It passes a copy of the selected mesh and the factor to the
 * MeshDecimation2 constructor and reports success.
 */
#pragma warning disable 1591

using System;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.UI;

using RhinoEmboss;
using RhinoEmboss.Kernel;
using RhinoEmboss.UI.Dialogs;
using RhinoEmboss.UI.Selectors;

namespace RhinoEmboss.Commands.MeshDecimation
{
    [System.Runtime.InteropServices.Guid("88e63946-df33-4a2d-9487-f0ca3b8ba294")]
    [CommandStyle(Style.Hidden)]
    public class DecimateMesh : Command
    {
        /// <summary>
        /// Set by each constructor call, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        static DecimateMesh _instance;
        public DecimateMesh()
        {
            _instance = this;
        }

        ///<summary>The only instance of the DecimateMesh command.</summary>
        public static DecimateMesh Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "RhDecimateMesh"; }
        }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef meshRef = null;
            Rhino.Commands.Result rc = RhinoGet.GetOneObject(Resources.StringResources.sSelect_a_mesh, false, ObjectType.Mesh, out meshRef);
            // Cancellation is detected through meshRef staying null; the result code of this
            // prompt is not checked.
            if (meshRef == null)
                return Result.Failure;

            double factor = 0.5;
            // The factor starts at 0.5, and the bounds limit the entered value to the range 0 to
            // 1.
            rc = RhinoGet.GetNumber(Resources.StringResources.sReduction_factor, false, ref factor, 0, 1);
            if (rc != Result.Success)
                return rc;
            // DuplicateMesh hands over a copy, so the selected object's own geometry is not passed
            // to the decimation code.
            new Kernel.MeshDecimation.MeshDecimation2(meshRef.Mesh().DuplicateMesh(), factor);
            return Result.Success;
        }
    }
}
