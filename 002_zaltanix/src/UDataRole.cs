/*
 * Data record for a role. InitValues passes the id, the name and every role property to the
 * inherited AddValue under a key string, turning numbers into text with ToString. It also fills
 * skillBox by parsing the raw _s_skillBox text. Each key constant's value equals its property
 * name, so every value is stored under its own property's name.
 */
using System;

public class UDataRole : UDataBase
{
    #region PROPERTIES
    //////////////////////////////////////////////////////////////////////////
    /// PUBLIC PROPERTIES
    //////////////////////////////////////////////////////////////////////////
    public const string icon_角色Logo = "icon";
    public const string roleModel_模型名称 = "roleModel";
    public const string speed_移动速度 = "speed";
    public const string skillBox_角色技能 = "skillBox";
    public const string describe_角色描述 = "describe";
    public const string attack_攻击力 = "attack";
    public const string attackInc_攻击力成长值 = "attackInc";
    public const string hp_血量 = "hp";
    public const string hpInc_血量成长值 = "hpInc";
    public const string defence_防御力 = "defence";
    public const string defenceInc_防御力成长值 = "defenceInc";
    public const string dodge_闪避能力 = "dodge";
    public const string dodgeInc_闪避能力成长值 = "dodgeInc";
    public const string critChance_致命一击 = "critChance";
    public const string critChanceInc_致命一击成长值 = "critChanceInc";
    /// <summary>
    /// This type's declared id bounds are 1000–1999. The skill, shop and task records declare
    /// ranges that do not overlap this one.
    /// </summary>
    public const int MIN_ID = 1000;
    public const int MAX_ID = 1999;

    public string icon { get; set; }
    public string roleModel { get; set; }
    public float speed { get; set; }
    /// <summary>
    /// Raw skill list text; because it is private, outside code sees only the parsed skillBox
    /// array.
    /// </summary>
    private string _s_skillBox { get; set; }
    public Int32[] skillBox { get; set; }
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

    #endregion
    
    //////////////////////////////////////////////////////////////////////////
    /// PUBLIC METHODS
    //////////////////////////////////////////////////////////////////////////
    
    override public void InitValues()
    {
        AddValue("id", this.id.ToString());
        AddValue("name", this.name);
        AddValue(icon_角色Logo, this.icon);
        AddValue(roleModel_模型名称, this.roleModel);
        // float.ToString follows the current culture, so the decimal separator in the stored text
        // depends on it.
        AddValue(speed_移动速度, this.speed.ToString());
        AddValue("_s_skillBox", this._s_skillBox);
        // Runs right after the raw text is passed on, so skillBox matches _s_skillBox as it was
        // when InitValues ran.
        skillBox = ParseToIntArray(_s_skillBox);
        AddValue(describe_角色描述, this.describe);
        AddValue(attack_攻击力, this.attack.ToString());
        AddValue(attackInc_攻击力成长值, this.attackInc.ToString());
        AddValue(hp_血量, this.hp.ToString());
        AddValue(hpInc_血量成长值, this.hpInc.ToString());
        AddValue(defence_防御力, this.defence.ToString());
        AddValue(defenceInc_防御力成长值, this.defenceInc.ToString());
        AddValue(dodge_闪避能力, this.dodge.ToString());
        AddValue(dodgeInc_闪避能力成长值, this.dodgeInc.ToString());
        AddValue(critChance_致命一击, this.critChance.ToString());
        AddValue(critChanceInc_致命一击成长值, this.critChanceInc.ToString());
    }
}
