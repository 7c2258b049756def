/// <summary>
/// 数据变化事件
/// </summary>
public class UGameDataChanedEvent : UGameEvent
{
    /// <summary>
    /// The dispatcher tag shared by every data-change event; listeners register under it.
    /// </summary>
    internal const string EVENT_TAG = "LGameDataChanedEvent";
    public int dataId;
    public UGameDataChanedEvent(int dataId) :base(EVENT_TAG)
    {
        this.dataId = dataId;
    }

}
