// Stand-in for the Rhino host's library (RhinoCommon): object and number prompts. An object prompt
// takes the current selection when there is one; else the next typed line is read (object ids, or a
// number); an empty line or Esc cancels.
using System;
using System.Linq;
using Rhino.Commands;
using Rhino.DocObjects;

namespace Rhino.Input
{
  public static class RhinoGet
  {
    static Result Get(string prompt, bool many, ObjectType filter, out ObjRef[] refs)
    {
      var objects = RhinoDoc.ActiveDoc.Objects;
      var chosen = objects.GetSelectedObjects(false, false).Where(o => (o.ObjectType & filter) != 0).ToList();
      while (chosen.Count == 0)
      {
        string line = RhinoApp.ReadLine?.Invoke(prompt)?.Trim();
        if (string.IsNullOrEmpty(line) || line.Equals("Esc", StringComparison.OrdinalIgnoreCase)) { refs = null; return Result.Cancel; }
        foreach (var word in line.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
          var o = Guid.TryParse(word, out Guid id) ? objects.Find(id) : null;
          if (o != null && (o.ObjectType & filter) != 0) chosen.Add(o);
          else RhinoApp.WriteLine("Not an object of the kind asked for: " + word);
        }
      }
      refs = chosen.Take(many ? chosen.Count : 1).Select(o => new ObjRef(o.Id)).ToArray();
      return Result.Success;
    }
    /// <summary>
    /// acceptNothing is ignored in this stub, so an empty line gives Result.Cancel, whereas
    /// RhinoCommon returns Result.Nothing when acceptNothing is true and Enter is pressed.
    /// </summary>
    public static Result GetOneObject(string prompt, bool acceptNothing, ObjectType filter, out ObjRef rhObject)
    {
      var r = Get(prompt, false, filter, out ObjRef[] refs);
      rhObject = refs?[0];
      return r;
    }
    /// <summary>
    /// acceptNothing is ignored here as well.
    /// </summary>
    public static Result GetNumber(string prompt, bool acceptNothing, ref double outputNumber, double lowerLimit, double upperLimit)
    {
      while (true)
      {
        string line = RhinoApp.ReadLine?.Invoke(prompt)?.Trim();
        if (string.IsNullOrEmpty(line) || line.Equals("Esc", StringComparison.OrdinalIgnoreCase)) return Result.Cancel;
        if (double.TryParse(line, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value) && value >= lowerLimit && value <= upperLimit)
        {
          outputNumber = value;
          return Result.Success;
        }
        RhinoApp.WriteLine("A number from " + lowerLimit + " to " + upperLimit + " is asked for.");
      }
    }
    public static Result GetMultipleObjects(string prompt, bool acceptNothing, ObjectType filter, out ObjRef[] rhObjects) => Get(prompt, true, filter, out rhObjects);
  }
}
