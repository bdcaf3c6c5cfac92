namespace RhinoEmboss.Kernel.Options
{
    /// <summary>
    /// Windows language ids of the languages Rhino can be shown in.
    /// </summary>
    internal enum Languages
    {
        ChineseTraditional = 1028,
        Czech = 1029,
        German = 1031,
        Spanish = 1034,
        French = 1036,
        Italian = 1040,
        Japanese = 1041,
        ChineseSimplified = 2052,
        SpanishModern = 3082
    }
}
