namespace RhinoEmboss.Kernel.Tools
{
    /// <summary>
    /// Registry sub-keys. Register.LoadOnCu reads HKLM under the current user, where SaveOnCu writes HKCU.
    /// </summary>
    public static class RegisterPaths
    {
        public const string HKCU = @"Software\RhinoEmboss";
        public const string HKLM = HKCU;
        public const string HKCUGold = HKCU + @"\Gold";
    }
}
