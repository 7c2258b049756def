/// <summary>
/// How a WalkPathControl joins its points: straight lines, or a curve sampled pathPrecision times.
/// </summary>
public enum WalkPathType
{
    Line,
    Spline
}
