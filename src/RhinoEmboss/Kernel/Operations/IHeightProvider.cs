namespace RhinoEmboss.Kernel.Operations
{
    /// <summary>
    /// An operation whose relief is scaled by one height.
    /// </summary>
    public interface IHeightProvider
    {
        double Height { get; set; }
    }
}
