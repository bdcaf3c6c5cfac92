// Stand-in for the Rhino host's library (RhinoCommon): lists, polylines and the user dictionary.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Collections
{
  [Serializable]
  public class RhinoList<T> : IEnumerable<T>
  {
    internal readonly List<T> Items = new List<T>();
    public int Count => Items.Count;
    public T this[int index] { get => Items[index]; set => Items[index] = value; }
    public void Add(T item) => Items.Add(item);
    public void Clear() => Items.Clear();
    public T[] ToArray() => Items.ToArray();
    public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  [Serializable]
  public class Point3dList : RhinoList<Point3d>
  {
    public BoundingBox BoundingBox => new BoundingBox(Items);
    public void Transform(Transform xform)
    {
      for (int i = 0; i < Items.Count; i++) Items[i] = xform.Apply(Items[i]);
    }
  }

  /// <summary>Keeps what was stored, as it was stored (sequences of bytes and floats come back as arrays).</summary>
  [Serializable]
  public class ArchivableDictionary
  {
    readonly Dictionary<string, object> _items = new Dictionary<string, object>();
    internal ArchivableDictionary Duplicate()
    {
      var d = new ArchivableDictionary();
      foreach (var kv in _items) d._items[kv.Key] = kv.Value is GeometryBase g ? g.Duplicate() : kv.Value;
      return d;
    }
    bool Put(string key, object val) { _items[key] = val; return true; }
    public bool Set(string key, bool val) => Put(key, val);
    public bool Set(string key, int val) => Put(key, val);
    public bool Set(string key, float val) => Put(key, val);
    public bool Set(string key, double val) => Put(key, val);
    public bool Set(string key, string val) => Put(key, val);
    public bool Set(string key, Guid val) => Put(key, val);
    public bool Set(string key, Point3d val) => Put(key, val);
    public bool Set(string key, Interval val) => Put(key, val);
    public bool Set(string key, Plane val) => Put(key, val);
    public bool Set(string key, Color val) => Put(key, val);
    public bool Set(string key, IEnumerable<byte> val) => Put(key, new List<byte>(val).ToArray());
    public bool Set(string key, IEnumerable<float> val) => Put(key, new List<float>(val).ToArray());
    public bool Set(string key, GeometryBase val) => Put(key, val?.Duplicate());
    public bool ContainsKey(string key) => _items.ContainsKey(key);
    public bool TryGetValue(string key, out object value) => _items.TryGetValue(key, out value);
    bool TryGet<T>(string key, out T value)
    {
      bool ok = _items.TryGetValue(key, out object o) && o is T;
      value = ok ? (T)o : default(T);
      return ok;
    }
    public bool TryGetBool(string key, out bool value) => TryGet(key, out value);
    public bool TryGetInteger(string key, out int value) => TryGet(key, out value);
    public bool TryGetDouble(string key, out double value) => TryGet(key, out value);
    public bool TryGetString(string key, out string value) => TryGet(key, out value);
    public bool TryGetGuid(string key, out Guid value) => TryGet(key, out value);
    public bool TryGetPoint3d(string key, out Point3d value) => TryGet(key, out value);
    public float GetFloat(string key) => (float)_items[key];
    public Point3d GetPoint3d(string key) => (Point3d)_items[key];
  }
}

namespace Rhino.Geometry
{
  [Serializable]
  public class Polyline : Rhino.Collections.Point3dList
  {
    /// <summary>
    /// This constructor is internal here, so a plug-in cannot call new Polyline(); RhinoCommon's
    /// parameterless Polyline constructor is public and gives an empty polyline.
    /// </summary>
    internal Polyline() { }
    public Polyline(IEnumerable<Point3d> collection) { Items.AddRange(collection); }
  }
}
