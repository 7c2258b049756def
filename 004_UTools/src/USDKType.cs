/// <summary>
/// SDK kinds, with None first as the default value 0.
/// </summary>
public enum USDKType
{
    None,
    Qihoo,
    Baidu,
    PPS,
    AnZhi,
    Momo,
    LeTV,
}
