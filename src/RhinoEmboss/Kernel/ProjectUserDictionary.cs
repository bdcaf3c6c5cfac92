namespace RhinoEmboss.Kernel
{
    public static class ProjectUserDictionary
    {
        /// <summary>
        /// The user-dictionary key that marks an object as a saved project
        /// (the first key RhinoEmbossMainUserControl.SaveInfoToRhinoObj writes).
        /// </summary>
        public static string PrimaryKey()
        {
            return "RhinoEmboss{e7c14949-d1cb-4d00-8bd7-089a2d58e2c5}";
        }
    }
}
