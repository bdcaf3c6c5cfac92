// Stand-in for the product's hidden string table, which is not in the sources: every id gives a
// neutral token, no text.
namespace Resources
{
    internal static class StringTable2
    {
        internal static string Get(int id) => "#" + id;

        internal static string GetString(int id) => "#" + id;

        internal static string c1b1a2a6e808008e99fb70f2b7c06e2f0(int id) => "#" + id;
    }
}
