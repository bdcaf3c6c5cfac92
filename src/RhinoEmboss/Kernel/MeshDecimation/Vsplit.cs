/*
 * Groups three Vertex references, First, Second and Merged, all null until assigned.
 */
namespace RhinoEmboss.Kernel.MeshDecimation
{
    public class Vsplit
    {
        public Vertex First, Second, Merged;

        public Vsplit()
        {
        }
    }
}
