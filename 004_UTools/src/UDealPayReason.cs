/// <summary>
/// 与计费表 isBuy 相同: 0 升级 1 购买 2 一键满级 3 特殊
/// </summary>
public enum UDealPayReason
{
    升级 = 0,
    Level = 升级,
    购买 = 1,
    Count = 购买,
    一键满级 = 2,
    MaxLevel = 一键满级,
    REWARD_VIDEO = 购买,
    GENERAL_MANAGER_PAY = 购买,
}
