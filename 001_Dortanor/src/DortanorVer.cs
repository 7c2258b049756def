/// <summary>
/// Holds the code's version label as a compile-time constant string.
/// </summary>
class DortanorVer
{
    public const string VERSION = "2019/07/31 19:41";
}
