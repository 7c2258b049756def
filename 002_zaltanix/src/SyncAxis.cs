/// <summary>
/// The axis along which a WalkPathControl adds one more point, syncDistance past its path's end.
/// </summary>
public enum SyncAxis
{
    无,
    X负轴,
    X正轴,
    Y负轴,
    Y正轴,
    Z负轴,
    Z正轴
}
