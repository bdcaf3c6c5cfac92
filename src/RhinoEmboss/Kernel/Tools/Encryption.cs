using System;
using System.Text;

namespace RhinoEmboss.Kernel.Tools
{
    /// <summary>
    /// Reversible encoding of the licence keys stored in the registry.
    /// </summary>
    public static class Encryption
    {
        public static string Encrypt(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string Decrypt(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
    }
}
