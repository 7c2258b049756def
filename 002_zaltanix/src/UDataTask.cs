
/// <summary>
/// Data record for a task, with declared id bounds 8001–8999. InitValues passes the id and the five
/// task fields to AddValue under key constants equal to the property names. Unlike the role, shop
/// and skill records, it passes no "name". checkType is already text and goes in unchanged; the
/// other fields are ints turned into decimal strings.
/// </summary>
public class UDataTask : UDataBase
{
    #region PROPERTIES
    //////////////////////////////////////////////////////////////////////////
    /// PUBLIC PROPERTIES
    //////////////////////////////////////////////////////////////////////////
    public const string rewardId_奖励类型 = "rewardId";
    public const string rewardCount_奖励数量 = "rewardCount";
    public const string checkType_检测类型 = "checkType";
    public const string checkContext_检测内容 = "checkContext";
    public const string checkValue_检测值 = "checkValue";
    
    /// <summary>
    /// The range starts at 8001, not 8000.
    /// </summary>
    public const int MIN_ID = 8001;
    public const int MAX_ID = 8999;

    public int rewardId { get; set; }
    public int rewardCount { get; set; }
    public string checkType { get; set; }
    public int checkContext { get; set; }
    public int checkValue { get; set; }

    #endregion
    //////////////////////////////////////////////////////////////////////////
    /// PUBLIC METHODS
    //////////////////////////////////////////////////////////////////////////
    
    override public void InitValues()
    {
        AddValue("id", this.id.ToString());
        AddValue(rewardId_奖励类型, this.rewardId.ToString());
        AddValue(rewardCount_奖励数量, this.rewardCount.ToString());
        AddValue(checkType_检测类型, this.checkType);
        AddValue(checkContext_检测内容, this.checkContext.ToString());
        AddValue(checkValue_检测值, this.checkValue.ToString());
    }
}
