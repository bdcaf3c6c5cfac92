/// <summary>
/// Five placements for a project, numbered 0 to 4, centred first.
/// </summary>
public enum ProjectPosition
{
    Centeredd = 0,
    TopLeft = 1,
    TopRight = 2,
    BottomLeft = 3,
    BottomRight = 4,
}
