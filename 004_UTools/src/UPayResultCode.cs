/// <summary>
/// PayOk aliases 计费成功, so both have the value 2 and compare equal.
/// </summary>
public enum UPayResultCode
{
    配置未找到,
    计费中,
    计费成功,
    PayOk = 计费成功,
    计费失败,
    中断,
    金币不足,
    钻石不足,
}
