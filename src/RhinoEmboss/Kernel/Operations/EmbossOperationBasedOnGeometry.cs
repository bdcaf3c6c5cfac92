/*
 * An emboss operation whose shape comes from Rhino objects referenced by id rather than from
 * curves. Each id is looked up in the active document and turned into analysis meshes, which are
 * created with smooth meshing parameters when the object has none. From each mesh it derives
 * outline polylines on the world XY plane. Meshes and outlines are cached: they are rebuilt when
 * GeometryIds is set or UpdateGeometry is called, and filled lazily by the getters when empty.
 * Outlines depend on the meshes, so the meshes are always built first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using RhinoEmboss.Kernel.Interfaces;

namespace RhinoEmboss.Kernel.Operations
{
    [Serializable()]
    internal class EmbossOperationBasedOnGeometry : EmbossOperation,IGeometricBased
    { 
        private Side _side;
        /// <summary>
        /// One inner list per mesh, in the same order as _meshes, holding that mesh's outlines.
        /// </summary>
        private List<List<PolylineCurve>> _outLineCurves;
	    private List<Mesh> _meshes;
	    private List<Guid> _geometry;

        public EmbossOperationBasedOnGeometry()
        {
            Enable = true;
            Color = System.Drawing.Color.FromArgb(214, 224, 236);
            CurvesID = new List<Guid>();
            NeedToBeCalculate = true;
            OperationType = OperationType.UnionHighest;
            DeleteInsideNestedCurves = false;
            _geometry = new List<Guid>();
        }

        public double MinCurrentZ { get; set; }

        public double MaxCurrentZ { get; set; }

        /// <summary>
        /// not implemented
        /// </summary>
        public List<Brep> GetGeometry()
        {
            return null;
        }

        public List<Mesh> GetGeomtryMesh()
        {
            // An empty list counts as not built, so while no id resolves to a mesh, every call
            // rescans the document.
            if (_meshes == null || !_meshes.Any())
            {
                Initialize();
            }
            return _meshes;
        }

        public List<List<PolylineCurve>> GetOutLineCurves()
        {
            // Only null triggers a build; a list that was built stays cached until GeometryIds or
            // UpdateGeometry rebuilds it.
            if (_outLineCurves == null)
            {
                InitializeOutLineCurves();
            }
            return _outLineCurves;
        }

        public List<Guid> GeometryIds
        {
            get { return _geometry;}
            set
            {
                // Both caches are rebuilt from the new ids before RaiseModified is called, so they
                // already match the ids by then.
                _geometry = value;
                Initialize();
                InitializeOutLineCurves();
                RaiseModified();
            }
        }

        public Side Side
        {
            get { return _side; }
            set
            {
                _side = value;
                // Unlike GeometryIds, changing Side raises the change without rebuilding meshes or
                // outlines.
                RaiseModified();

            }
        }

        /// <summary>
        /// The caches do not follow edits to the referenced objects on their own; this call
        /// rebuilds them from the document's current state.
        /// </summary>
        public void UpdateGeometry()
        {
            Initialize();
            InitializeOutLineCurves();
        }

        private void Initialize()
        {
            _meshes = new List<Mesh>();
            foreach (Guid g in GeometryIds)
            {
                // Ids are resolved in RhinoDoc.ActiveDoc, and ids not found there, for example
                // deleted objects, are skipped.
                RhinoObject rhinoObject = RhinoDoc.ActiveDoc.Objects.Find(g);
                if (rhinoObject != null)
                {
                    // Existing analysis meshes are reused; only when the object has none are they
                    // created on the object and then read back.
                    Mesh[] meshes = rhinoObject.GetMeshes(MeshType.Analysis);
                    if (meshes == null || !meshes.Any())
                    {
                        rhinoObject.CreateMeshes(MeshType.Analysis, MeshingParameters.Smooth, false);
                        meshes = rhinoObject.GetMeshes(MeshType.Analysis);
                    }
                    // An object that still yields no meshes contributes nothing, so _meshes can be
                    // shorter than the id list.
                    if (meshes != null)
                    {
                        _meshes.AddRange(meshes);
                    }
                }
            }
        }

        private void InitializeOutLineCurves()
        {
            // If there are still no meshes after a rebuild, the method returns with _outLineCurves
            // null, as before it was ever built, so no outlines of earlier geometry remain.
            if (_meshes == null || !_meshes.Any())
            {
                Initialize();
                if (_meshes == null || !_meshes.Any())
                {
                    _outLineCurves = null;
                    return;
                }
            }
            _outLineCurves = new List<List<PolylineCurve>>();
            foreach (Mesh mesh in _meshes)
            {
                // Projects the mesh onto world XY to get its outline polylines; a null result
                // still adds an empty list, keeping the indices aligned with _meshes.
                Polyline[] outlines = mesh.GetOutlines(Plane.WorldXY);
                List<PolylineCurve> polylineCurves = new List<PolylineCurve>();
                if (outlines != null)
                {
                    foreach (Polyline p in outlines)
                    {
                        polylineCurves.Add(new PolylineCurve(p));
                    }
                }
                _outLineCurves.Add(polylineCurves);
            }
        }

        /// <summary>
        /// Copies the settings, then assigns GeometryIds last as a new list, which rebuilds the
        /// copy's own meshes and outlines from the document instead of sharing the caches. _side
        /// goes through the field, so setting it raises no change.
        /// </summary>
        public override EmbossOperation Duplicate()
        {
            EmbossOperationBasedOnGeometry newEmbossOperationBasedCurve = new EmbossOperationBasedOnGeometry();
            newEmbossOperationBasedCurve.Color = Color;
            newEmbossOperationBasedCurve.Enable = Enable;
            newEmbossOperationBasedCurve.CurvesID = new List<Guid>(CurvesID);
            newEmbossOperationBasedCurve.NeedToBeCalculate = NeedToBeCalculate;
            newEmbossOperationBasedCurve.Position = Position;
            newEmbossOperationBasedCurve.OperationType = OperationType;
            newEmbossOperationBasedCurve.DeleteInsideNestedCurves = DeleteInsideNestedCurves;
            newEmbossOperationBasedCurve._side = _side;
            newEmbossOperationBasedCurve.GeometryIds = new List<Guid>(GeometryIds);
            return newEmbossOperationBasedCurve;
        }
    }
}
