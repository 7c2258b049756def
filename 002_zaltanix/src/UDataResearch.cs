// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/DataSystem/UDataResearch.cs

// 插入自定义文本码
//#BEGINCODE#
public class UDataResearch : UDataBase
{

    /// <summary>
    /// The key strings match the property names. type is kept as a string, and view and sequence
    /// drive the filtering and ordering in UMgrResearch.
    /// </summary>
    public const string key_键值 = "key";//升级属性的关键key，例如cd,power等

    public const string type_类型 = "type";//类型，0:独立修改，制造速度,1:独立修改，最大收款等待时间,2:独立修改，制造数量..

    public const string shop_商店 = "shop";

    public const string icon_图标 = "icon";

    public const string max_level_最大等级 = "max_level";

    public const string bonus_per_level_升级系数 = "bonus_per_level";

    public const string view_是否显示 = "view";

    public const string sequence_显示顺序 = "sequence";

    public string key { get; set; }

    public string type { get; set; }

    public string shop { get; set; }

    public string icon { get; set; }

    public int max_level { get; set; }

    public float bonus_per_level { get; set; }

    public bool view { get; set; }

    public int sequence { get; set; }


    /// <summary>
    /// Stores each field under its key constant, with numbers and the view bool converted by
    /// ToString.
    /// </summary>
    public override void InitValues()
    {
		AddValue("id" , id.ToString()); //编号
		AddValue("name" , name); //名称

		AddValue(key_键值 , key);
		AddValue(type_类型 , type);
		AddValue(shop_商店 , shop);
		AddValue(icon_图标 , icon);
		AddValue(max_level_最大等级 , max_level.ToString());
		AddValue(bonus_per_level_升级系数 , bonus_per_level.ToString());
		AddValue(view_是否显示 , view.ToString());
		AddValue(sequence_显示顺序 , sequence.ToString());

	}
    /// <summary>
    /// These constants bound research ids at 6001 and 6999.
    /// </summary>
    public const int MIN_ID = 6001;
    public const int MAX_ID = 6999;
}
