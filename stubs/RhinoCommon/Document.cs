// Stand-in for the Rhino host's library (RhinoCommon): the document with its object table, strings
// table and views, document objects and the document events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.FileIO;
using Rhino.Geometry;

namespace Rhino
{
  public class DocumentEventArgs : EventArgs { }
  public class DocumentOpenEventArgs : DocumentEventArgs { }

  public class RhinoDoc
  {
    static RhinoDoc _active;
    uint _undo;
    internal RhinoDoc() { Objects = new ObjectTable(this); }
    public static RhinoDoc ActiveDoc => _active ?? (_active = new RhinoDoc());
    public static event EventHandler<RhinoObjectEventArgs> AddRhinoObject;
    public static event EventHandler<RhinoObjectEventArgs> DeleteRhinoObject;
    public static event EventHandler<RhinoReplaceObjectEventArgs> ReplaceRhinoObject;
    public static event EventHandler<DocumentEventArgs> NewDocument;
    public static event EventHandler<DocumentOpenEventArgs> EndOpenDocument;
    internal static void RaiseAdd(RhinoObject o) => AddRhinoObject?.Invoke(o.Document, new RhinoObjectEventArgs(o.Id));
    internal static void RaiseDelete(RhinoObject o) => DeleteRhinoObject?.Invoke(o.Document, new RhinoObjectEventArgs(o.Id));
    internal static void RaiseReplace(RhinoObject o) => ReplaceRhinoObject?.Invoke(o.Document, new RhinoReplaceObjectEventArgs(o.Id));

    public string Name { get; }
    public double ModelAbsoluteTolerance { get; } = 0.001;
    public ObjectTable Objects { get; }
    public StringTable Strings { get; } = new StringTable();
    public ViewTable Views { get; } = new ViewTable();
    /// <summary>
    /// No undo is recorded here: the number only counts calls, and ending succeeds only for the
    /// latest number handed out. In RhinoCommon, the record lets the user undo the changes made
    /// between the two calls.
    /// </summary>
    public uint BeginUndoRecord(string description) => ++_undo;
    public bool EndUndoRecord(uint undoRecordSerialNumber) => undoRecordSerialNumber == _undo;
    /// <summary>Writes the visible meshes, curves and surfaces as an OBJ file.</summary>
    public bool WriteFile(string path, FileWriteOptions options)
    {
      // Writes OBJ text whatever the path's extension and ignores every option, unlike
      // RhinoCommon, which picks the file format from the extension.
      try { File.WriteAllText(path, Objects.ToObj(Objects.GetObjectList(new ObjectEnumeratorSettings()))); return true; }
      catch (IOException) { return false; }
      catch (UnauthorizedAccessException) { return false; }
    }
  }
}

namespace Rhino.FileIO
{
  public class FileWriteOptions
  {
    public bool IncludeBitmapTable { get; set; }
    public bool IncludeHistory { get; set; }
    public bool IncludePreviewImage { get; set; }
    public bool IncludeRenderMeshes { get; set; }
    public bool WriteUserData { get; set; }
  }
}

namespace Rhino.DocObjects
{
  [Flags]
  public enum ObjectType : uint
  {
    None = 0,
    Curve = 4,
    Surface = 8,
    Brep = 0x10,
    Mesh = 0x20,
    Extrusion = 0x40000000,
    AnyObject = 0xFFFFFFFF
  }

  public class RhinoObjectEventArgs : EventArgs
  {
    internal RhinoObjectEventArgs(Guid id) { ObjectId = id; }
    public Guid ObjectId { get; }
  }

  public class RhinoReplaceObjectEventArgs : EventArgs
  {
    internal RhinoReplaceObjectEventArgs(Guid id) { ObjectId = id; }
    public Guid ObjectId { get; }
  }

  public class ObjectAttributes
  {
    /// <summary>
    /// The colour is read-only and always black here, unlike RhinoCommon, where an object's colour
    /// can be set.
    /// </summary>
    public Color ObjectColor { get; } = Color.Black;
    public int WireDensity { get; set; } = 1;
  }

  public class ObjectEnumeratorSettings
  {
    public bool DeletedObjects { get; set; }
    public bool HiddenObjects { get; set; }
    public bool LockedObjects { get; set; } = true;
    public bool VisibleFilter { get; set; }
    public ObjectType ObjectTypeFilter { get; set; } = ObjectType.AnyObject;
  }

  public class RhinoObject
  {
    Mesh[] _meshes;
    internal RhinoObject(RhinoDoc doc, Guid id, GeometryBase geometry, ObjectAttributes attributes)
    {
      Document = doc; Id = id; Geometry = geometry; Attributes = attributes ?? new ObjectAttributes();
    }
    internal RhinoDoc Document { get; }
    internal bool Selected;
    public Guid Id { get; internal set; }
    public GeometryBase Geometry { get; }
    public ObjectAttributes Attributes { get; set; }
    public ObjectType ObjectType => Geometry.ObjectType;
    public bool Visible { get; internal set; } = true;
    public int IsSelected(bool checkSubObjects) => Selected ? 1 : 0;
    /// <summary>Meshes made from a surface or brep's face grids.</summary>
    public virtual int CreateMeshes(MeshType meshType, MeshingParameters parameters, bool ignoreCustomParameters)
    {
      var b = Geometry as Brep ?? (Geometry as Surface)?.ToBrep();
      _meshes = b == null ? null : Mesh.CreateFromBrep(b, parameters);
      return _meshes?.Length ?? 0;
    }
    public virtual Mesh[] GetMeshes(MeshType meshType) => Geometry is Mesh m ? new[] { m } : _meshes ?? new Mesh[0];
  }

  public class MeshObject : RhinoObject
  {
    internal MeshObject(RhinoDoc doc, Guid id, GeometryBase geometry, ObjectAttributes attributes) : base(doc, id, geometry, attributes) { }
  }

  public class ObjRef
  {
    readonly Guid _id;
    public ObjRef(Guid id) { _id = id; }
    public RhinoObject Object() => RhinoDoc.ActiveDoc.Objects.Find(_id);
    public GeometryBase Geometry() => Object()?.Geometry;
    public Mesh Mesh() => Geometry() as Mesh;
  }
}

namespace Rhino.DocObjects.Tables
{
  public class ObjectTable
  {
    readonly RhinoDoc _doc;
    internal readonly List<RhinoObject> List = new List<RhinoObject>();
    internal ObjectTable(RhinoDoc doc) { _doc = doc; }

    RhinoObject Make(Guid id, GeometryBase g, ObjectAttributes a)
    {
      g = g.Duplicate();
      return g is Mesh ? new MeshObject(_doc, id, g, a) : new RhinoObject(_doc, id, g, a);
    }
    internal Guid Add(GeometryBase geometry, ObjectAttributes attributes)
    {
      if (geometry == null || !geometry.IsValid) return Guid.Empty;
      var o = Make(Guid.NewGuid(), geometry, attributes);
      List.Add(o);
      RhinoDoc.RaiseAdd(o);
      return o.Id;
    }
    public Guid Add(GeometryBase geometry) => Add(geometry, null);
    public Guid AddCurve(Curve curve) => Add(curve, null);
    public Guid AddMesh(Mesh mesh) => Add(mesh, null);
    public Guid AddBrep(Brep brep, ObjectAttributes attributes) => Add(brep, attributes);
    public RhinoObject Find(Guid objectId) => List.FirstOrDefault(o => o.Id == objectId);
    bool Replace(Guid objectId, GeometryBase g)
    {
      int i = List.FindIndex(o => o.Id == objectId);
      if (i < 0 || g == null) return false;
      var old = List[i];
      var o = Make(objectId, g, old.Attributes);
      o.Visible = old.Visible;
      List[i] = o;
      // As in the host, a replace is followed by the delete of the old object and the add of the new.
      RhinoDoc.RaiseReplace(o);
      RhinoDoc.RaiseDelete(old);
      RhinoDoc.RaiseAdd(o);
      return true;
    }
    public bool Replace(Guid objectId, Mesh mesh) => Replace(objectId, (GeometryBase)mesh);
    public bool Replace(Guid objectId, Brep brep) => Replace(objectId, (GeometryBase)brep);
    public bool Delete(Guid objectId, bool quiet)
    {
      var o = Find(objectId);
      if (o == null) return false;
      List.Remove(o);
      RhinoDoc.RaiseDelete(o);
      return true;
    }
    bool SetFlag(Guid id, Action<RhinoObject> f)
    {
      var o = Find(id);
      if (o != null) f(o);
      return o != null;
    }
    public bool Hide(Guid objectId, bool ignoreLayerMode) => SetFlag(objectId, o => { o.Visible = false; o.Selected = false; });
    public bool Show(Guid objectId, bool ignoreLayerMode) => SetFlag(objectId, o => o.Visible = true);
    public bool Select(Guid objectId, bool select) => SetFlag(objectId, o => o.Selected = select && o.Visible);
    public int UnselectAll()
    {
      int n = List.Count(o => o.Selected);
      List.ForEach(o => o.Selected = false);
      return n;
    }
    public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) => List.Where(o => o.Selected).ToList();
    public IEnumerable<RhinoObject> GetObjectList(ObjectType typeFilter) => GetObjectList(new ObjectEnumeratorSettings { ObjectTypeFilter = typeFilter });
    public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings) =>
      List.Where(o => (o.Visible || settings.HiddenObjects && !settings.VisibleFilter) && (o.ObjectType & settings.ObjectTypeFilter) != 0).ToList();

    /// <summary>Meshes as v/f, curves as v/l and surfaces as the faces of their grids, in OBJ text.</summary>
    internal string ToObj(IEnumerable<RhinoObject> objects)
    {
      var w = new StringWriter { NewLine = "\n" };
      int n = 1;
      string V(Point3d p) => FormattableString.Invariant($"v {p.X} {p.Y} {p.Z}");
      foreach (var o in objects)
      {
        var meshes = o.Geometry is Curve ? new Mesh[0] : o.GetMeshes(MeshType.Render);
        if (meshes.Length == 0 && !(o.Geometry is Curve)) { o.CreateMeshes(MeshType.Render, MeshingParameters.Default, false); meshes = o.GetMeshes(MeshType.Render); }
        w.WriteLine("o " + o.Id);
        if (o.Geometry is Curve c)
        {
          foreach (var p in c.P) w.WriteLine(V(p));
          w.WriteLine("l " + string.Join(" ", Enumerable.Range(n, c.P.Count)));
          n += c.P.Count;
        }
        foreach (var m in meshes)
        {
          foreach (var p in m.V) w.WriteLine(V(new Point3d(p)));
          foreach (var f in m.F) w.WriteLine("f " + string.Join(" ", (f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C }).Select(i => i + n)));
          n += m.V.Count;
        }
      }
      return w.ToString();
    }
  }

  public class StringTable
  {
    readonly Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>Returns the value stored before.</summary>
    public string SetString(string section, string entry, string value)
    {
      if (!_sections.TryGetValue(section, out var s)) _sections[section] = s = new Dictionary<string, string>();
      s.TryGetValue(entry, out string old);
      s[entry] = value;
      return old;
    }
    public string[] GetSectionNames() => _sections.Keys.ToArray();
  }
}
