// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/DataSystem/UDataEquip.cs

// 插入自定义文本码
//#BEGINCODE#
public class UDataEquip : UDataBase
{

    /// <summary>
    /// Each key string matches its property name; the part of the identifier after the underscore
    /// is only a label.
    /// </summary>
    public const string icon_装备Logo = "icon";//备忘

    public const string parts_parts = "parts";//装备部位

    public const string quality_装备品质 = "quality";//装备品阶

    public const string level_装备等级 = "level";//等级

    public const string describe_装备描述 = "describe";//描述

    public const string attack_攻击力 = "attack";//攻击力

    public const string attackInc_攻击力成长值 = "attackInc";//攻击力成长值

    public const string hp_血量 = "hp";//血量

    public const string hpInc_血量成长值 = "hpInc";//血量成长值

    public const string defence_防御力 = "defence";//防御力

    public const string defenceInc_防御力成长值 = "defenceInc";//防御力成长值

    public const string dodge_闪避能力 = "dodge";//闪避能力

    public const string dodgeInc_闪避能力成长值 = "dodgeInc";//闪避能力成长值

    public const string critChance_致命一击 = "critChance";//致命一击

    public const string critChanceInc_致命一击成长值 = "critChanceInc";//致命一击成长值

    public string icon { get; set; }

    public int parts { get; set; }

    public int quality { get; set; }

    public int level { get; set; }

    public string describe { get; set; }

    public float attack { get; set; }

    public float attackInc { get; set; }

    public int hp { get; set; }

    public int hpInc { get; set; }

    public float defence { get; set; }

    public float defenceInc { get; set; }

    public float dodge { get; set; }

    public float dodgeInc { get; set; }

    public float critChance { get; set; }

    public float critChanceInc { get; set; }


    /// <summary>
    /// Writes each property under its key constant, with id and name under literal keys. icon and
    /// describe are passed as they are. The float fields use float.ToString(), which follows the
    /// current culture, so the decimal separator depends on the device locale.
    /// </summary>
    public override void InitValues()
    {
		AddValue("id" , id.ToString()); //编号
		AddValue("name" , name); //物品名

		AddValue(icon_装备Logo , icon);
		AddValue(parts_parts , parts.ToString());
		AddValue(quality_装备品质 , quality.ToString());
		AddValue(level_装备等级 , level.ToString());
		AddValue(describe_装备描述 , describe);
		AddValue(attack_攻击力 , attack.ToString());
		AddValue(attackInc_攻击力成长值 , attackInc.ToString());
		AddValue(hp_血量 , hp.ToString());
		AddValue(hpInc_血量成长值 , hpInc.ToString());
		AddValue(defence_防御力 , defence.ToString());
		AddValue(defenceInc_防御力成长值 , defenceInc.ToString());
		AddValue(dodge_闪避能力 , dodge.ToString());
		AddValue(dodgeInc_闪避能力成长值 , dodgeInc.ToString());
		AddValue(critChance_致命一击 , critChance.ToString());
		AddValue(critChanceInc_致命一击成长值 , critChanceInc.ToString());

	}
    /// <summary>
    /// These constants bound equipment ids at 4000 and 4999.
    /// </summary>
    public const int MIN_ID = 4000;
    public const int MAX_ID = 4999;
}
