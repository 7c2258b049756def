// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/DataSystem/UDataItem.cs

// 插入自定义文本码
//#BEGINCODE#
public class UDataItem : UDataBase
{

    /// <summary>
    /// The key strings match the property names; DataSupport.GetItemName reads the describe
    /// property and passes it to Language.Get.
    /// </summary>
    public const string describe_物品描述 = "describe";//描述

    public const string icon_物品Logo = "icon";

    public const string canBeUsed_是否可使用 = "canBeUsed";//是否可使用

    public const string sellPrice_物品价格 = "sellPrice";//价格

    public const string pileAmount_pileAmount = "pileAmount";//可叠加的数量

    public const string value_物品数量 = "value";//初始数量

    public const string shopId_商店ID = "shopId";//商店物品ID

    public string describe { get; set; }

    public string icon { get; set; }

    public bool canBeUsed { get; set; }

    public float sellPrice { get; set; }

    public int pileAmount { get; set; }

    public int value { get; set; }

    public int shopId { get; set; }


    /// <summary>
    /// Stores each property as a string, so canBeUsed is stored as "True" or "False" and sellPrice
    /// follows the current culture's number format.
    /// </summary>
    public override void InitValues()
    {
		AddValue("id" , id.ToString()); //编号
		AddValue("name" , name); //名称

		AddValue(describe_物品描述 , describe);
		AddValue(icon_物品Logo , icon);
		AddValue(canBeUsed_是否可使用 , canBeUsed.ToString());
		AddValue(sellPrice_物品价格 , sellPrice.ToString());
		AddValue(pileAmount_pileAmount , pileAmount.ToString());
		AddValue(value_物品数量 , value.ToString());
		AddValue(shopId_商店ID , shopId.ToString());

	}
    /// <summary>
    /// Item ids span -100 to 999. That range includes DataID.DIAMOND (1) and DataID.COIN (2), whose
    /// names DataSupport resolves through this type.
    /// </summary>
    public const int MIN_ID = -100;
    public const int MAX_ID = 999;
}
