/*
 * Rhino command that turns curves picked by the user into brushes. Each non-null picked reference
 * is wrapped in a Kernel.BrushTemplate and appended to the plug-in's BrushLibrary.Brushes. The
 * number of brushes added is then printed to the command line. The constructor records the
 * instance in a static field, which TheCommand returns.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Runtime.InteropServices;

namespace RhinoEmboss.Commands
{
    [System.Runtime.InteropServices.Guid("7733a301-3249-46c9-93f7-30785c2cd353")]
    public class CreateBrushByCurve : Rhino.Commands.Command
    {
        static CreateBrushByCurve _theCommand;

        public CreateBrushByCurve()
        {
            // Each construction overwrites the static field, so TheCommand returns the most
            // recently created instance.
            _theCommand = this;
        }

        ///<summary>The only instance of the CreateBrushByCurve command.</summary>
        public static CreateBrushByCurve TheCommand
        {
            get { return _theCommand; }
        }

        public override string EnglishName
        {
            get { return global::Resources.StringResources.comRhinoEmbossCreateBrushByCurve; }
        }

        public override string LocalName
        {
            get { return global::Resources.StringResources.comRhinoEmbossCreateBrushByCurve; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            ObjRef[] objrefs;
            var res = RhinoGet.GetMultipleObjects(global::Resources.StringResources.sSelect_Curves, false, ObjectType.Curve, out objrefs);
            // Failure is decided only by a null array, not by the pick status held in res.
            if (objrefs == null)
                return Rhino.Commands.Result.Failure;

            int counter = 0;
            foreach (var objref in objrefs)
            {
                if (objref != null)
                {
                    // The ObjectType.Curve filter limits picks to curves, so this cast expects
                    // curve geometry.
                    var crv = (Curve)objref.Geometry();
                    var brush = new Kernel.BrushTemplate(crv);
                    RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes.Add(brush);
                    counter++;
                }
            }
            RhinoApp.WriteLine(String.Format(
                "{0} {1}", global::Resources.StringResources.sNew_brushes, counter));

            return Result.Success;
        }
    }
}
