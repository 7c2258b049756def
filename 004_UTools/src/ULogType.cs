/// <summary>
/// 从 1 开始, 对应服务器日志开关的位置
/// </summary>
public enum ULogType
{
    死亡日志 = 1,
    消费日志,
    计费日志,
    页面跳转日志,
    产出日志,
}
