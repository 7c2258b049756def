/// <summary>
/// Data record for a shop entry, with declared id bounds 5000–5999. InitValues hands the id, the
/// name and each shop field to the inherited AddValue. Each field uses a key constant whose value
/// equals its property name, and numbers and the bool are turned into text first.
/// </summary>
public class UDataShop : UDataBase
{
    #region PROPERTIES
    //////////////////////////////////////////////////////////////////////////
    /// PUBLIC PROPERTIES
    //////////////////////////////////////////////////////////////////////////
    public const string goodsType_物品类型 = "goodsType";
    /// <summary>
    /// The suffix after each underscore is a gloss only; the string value is the actual key.
    /// </summary>
    public const string goodsId_物品ID = "goodsId";
    public const string goodsCount_物品数量 = "goodsCount";
    public const string icon_图标 = "icon";
    public const string view_显示 = "view";
    public const string meno_描述 = "meno";
    public const string tag_商店Tag = "tag";
    public const string costType_消费类型 = "costType";
    public const int MIN_ID = 5000;
    public const int MAX_ID = 5999;

    public int goodsType { get; set; }
    public int goodsId { get; set; }
    public int goodsCount { get; set; }
    public string icon { get; set; }
    public bool view { get; set; }
    public string meno { get; set; }
    public int tag { get; set; }
    public int costType { get; set; }

    #endregion
    //////////////////////////////////////////////////////////////////////////
    /// PUBLIC METHODS
    //////////////////////////////////////////////////////////////////////////
    
    override public void InitValues()
    {
        // The id and name come from the base record and are passed first, as in the other record
        // types.
        AddValue("id", this.id.ToString());
        AddValue("name", this.name);
        AddValue(goodsType_物品类型, this.goodsType.ToString());
        AddValue(goodsId_物品ID, this.goodsId.ToString());
        AddValue(goodsCount_物品数量, this.goodsCount.ToString());
        AddValue(icon_图标, this.icon);
        // bool.ToString gives "True" or "False", not 1 or 0.
        AddValue(view_显示, this.view.ToString());
        AddValue(meno_描述, this.meno);
        AddValue(tag_商店Tag, this.tag.ToString());
        AddValue(costType_消费类型, this.costType.ToString());
    }
}
