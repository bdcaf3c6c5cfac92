// Stand-in for the Rhino host's library (RhinoCommon): commands, which the host registers by
// EnglishName and runs from its command line.
using System;

namespace Rhino.Commands
{
  public enum Result { Success, Cancel, Nothing, Failure }
  public enum RunMode { Interactive, Scripted }
  [Flags]
  public enum Style { None = 0, Hidden = 1 }

  [AttributeUsage(AttributeTargets.Class)]
  public class CommandStyleAttribute : Attribute
  {
    public CommandStyleAttribute(Style styles) { }
  }

  public abstract class Command
  {
    public abstract string EnglishName { get; }
    public virtual string LocalName => EnglishName;
    protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);
    internal Result Run(RhinoDoc doc, RunMode mode) => RunCommand(doc, mode);
  }
}
