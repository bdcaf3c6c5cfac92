using System;

namespace RhinoEmboss.Kernel
{
    /// <summary>
    /// Progress of a project computation: a new range (MaxValue), a position (CurrentValue) or one step.
    /// </summary>
    public class ProjectProgressEventArgs : EventArgs
    {
        public bool Increment { get; set; }
        public int? MaxValue { get; set; }
        public int? CurrentValue { get; set; }
    }

    /// <summary>
    /// The result of a finished project computation.
    /// </summary>
    public class ProjectFinishEventArgs : EventArgs
    {
        public object Object { get; set; }
    }

    /// <summary>
    /// The highest point of the relief after a computation.
    /// </summary>
    public class ProjectZchangedEventArgs : EventArgs
    {
        public double Z { get; set; }
    }

    public class ProjectInfoTextEventArgs : EventArgs
    {
        public string InfoText { get; set; }
    }
}
