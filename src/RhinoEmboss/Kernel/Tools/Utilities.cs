namespace RhinoEmboss.Kernel.Tools
{
    /// <summary>
    /// Registry value names of the licence owner's data and keys.
    /// </summary>
    public static class Utilities
    {
        public const string sKeyWord0 = "Company";
        public const string sKeyWord1 = "UserName";
        public const string sKeyWord2 = "Email";
        public const string sKeyWord3 = "Phone";
        public const string sKeyWord4 = "Country";
        public const string sKeyWord5 = "ProductKey";
        public const string sKeyWord6 = "ComputerKey";
        public const string CustomerName = Constants.PluginName;
    }
}
