using Microsoft.Win32;

namespace RhinoEmboss.Kernel.Tools
{
    /// <summary>
    /// Class for read and write on the HKLM and HKCU registry keys 
    /// </summary>
    public static class Register
    {
        /// <summary>
        /// Save the key and value in the HKCU registry key
        /// </summary>
        public static bool SaveOnCu(string key, string value)
        {
            // Null or empty values are rejected before the registry is touched, so no subkey is
            // created for them.
            if (string.IsNullOrEmpty(value)) { return false; }
            // The subkey is created on first use; if that fails the write is abandoned and false
            // is returned.
            if (!CreateCuKey()) { return false; }
            var subKey = Registry.CurrentUser.OpenSubKey(RegisterPaths.HKCU, true);
            if (subKey != null)
            {
                // An existing value with the same name is overwritten and stored as a string.
                subKey.SetValue(key, value);
                subKey.Close();
                subKey.Dispose();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Save the key and value in the HKLM registry key
        /// </summary>
        public static bool SaveOnLm(string key, string value)
        {
            if (string.IsNullOrEmpty(value)) { return false; }
            if (!CreateLmKey()) { return false; }
            var subKey = Registry.LocalMachine.OpenSubKey(RegisterPaths.HKLM, true);
            if (subKey != null)
            {
                subKey.SetValue(key, value);
                subKey.Close();
                subKey.Dispose();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Read the value for the key in the HKCU registry key
        /// </summary>
        public static string LoadOnCu(string key)
        {
            var subKey = Registry.CurrentUser.OpenSubKey(RegisterPaths.HKLM, false);
            var result = string.Empty;
            if (subKey != null)
            {
                // The empty-string default makes a missing value name return an empty string, the
                // same as a missing subkey, so callers never get null.
                result = (string)subKey.GetValue(key, string.Empty).ToString();
            }
            return result;
        }
        /// <summary>
        /// Read the value for the key in the HKLM registry key
        /// </summary>
        public static string LoadOnLm(string key)
        {
            var subKey = Registry.LocalMachine.OpenSubKey(RegisterPaths.HKLM, false);
            var result = string.Empty;
            if (subKey != null)
            {
                result = subKey.GetValue(key, string.Empty).ToString();
                subKey.Close();
                subKey.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Verifi if the HKCU registry key exists, and try to create it
        /// </summary>
        static bool CreateCuKey()
        {
            // Opening for write first reuses an existing subkey; CreateSubKey is reached only when
            // it is absent, and a null from it is the only failure reported.
            var subKey = Registry.CurrentUser.OpenSubKey(RegisterPaths.HKCU, true);
            if (subKey == null)
            {
                subKey = Registry.CurrentUser.CreateSubKey(RegisterPaths.HKCU);
                if (subKey == null)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Verifi if the HKLM registry key exists, and try to create it
        /// </summary>
        static bool CreateLmKey()
        {
            var subKey = Registry.LocalMachine.OpenSubKey(RegisterPaths.HKLM, true);
            if (subKey == null)
            {
                subKey = Registry.LocalMachine.CreateSubKey(RegisterPaths.HKLM);
                if (subKey == null)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Read the value for the key in the HKCU registry key of the sub key of Rhino Gold
        /// </summary>
        public static string LoadOnCuRhinoGold(string key)
        {
            // Read-only open; a missing subkey or value name yields an empty string.
            var subKey = Registry.CurrentUser.OpenSubKey(RegisterPaths.HKCUGold, false);
            var result = string.Empty;
            if (subKey != null)
            {
                result = (string)subKey.GetValue(key, string.Empty).ToString();
            }
            return result;
        }
    }
}
