/// <summary>
/// A rewarded video's ad placement; its number is the placement the SDK is asked about.
/// </summary>
public enum VideoType
{
    Normal_BOOSTERS,
    大门,
    经理
}
