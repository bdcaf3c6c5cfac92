/// <summary>
/// Cap options for a project, numbered 0 to 3, with None as 0.
/// </summary>
public enum ProjectCapType
{
    None = 0,
    Thickness = 1,
    Core = 2,
    CavityCore = 3,
}
