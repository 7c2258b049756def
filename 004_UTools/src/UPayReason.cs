/// <summary>
/// Pay reasons start at 1, so the default 0 matches no member.
/// </summary>
public enum UPayReason
{
    购买物品 = 1,
    升级物品,
    购买计费点,
}
