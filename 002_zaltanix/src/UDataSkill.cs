/// <summary>
/// Data record for a skill, with declared id bounds 2000–2999. InitValues passes the id, the name
/// and each skill field to the inherited AddValue, in the same order as the properties. The key
/// constants equal the property names. Every field except namePic and describe is numeric and is
/// turned into text with ToString before being passed.
/// </summary>
public class UDataSkill : UDataBase
{
    #region PROPERTIES
    //////////////////////////////////////////////////////////////////////////
    /// PUBLIC PROPERTIES
    //////////////////////////////////////////////////////////////////////////
    public const string namePic_技能名称图 = "namePic";
    public const string describe_技能描述 = "describe";
    public const string icon_技能Logo = "icon";
    public const string cd_技能CD = "cd";
    /// <summary>
    /// Some identifiers repeat the key as their suffix, but only the string value is used as the
    /// key.
    /// </summary>
    public const string triggerRatio_triggerRatio = "triggerRatio";
    public const string hurtRate_hurtRate = "hurtRate";
    public const string addHp_添加血量 = "addHp";
    public const string buffId_BuffID = "buffId";
    public const string buffTarget_buffTarget = "buffTarget";
    public const string bufferRound_bufferRound = "bufferRound";
    public const string buffRatio_buffRatio = "buffRatio";
    public const int MIN_ID = 2000;
    public const int MAX_ID = 2999;

    public string namePic { get; set; }
    public string describe { get; set; }
    public float icon { get; set; }
    public int cd { get; set; }
    public int triggerRatio { get; set; }
    public int hurtRate { get; set; }
    public int addHp { get; set; }
    public int buffId { get; set; }
    public int buffTarget { get; set; }
    public int bufferRound { get; set; }
    public int buffRatio { get; set; }

    #endregion
    
    //////////////////////////////////////////////////////////////////////////
    /// PUBLIC METHODS
    //////////////////////////////////////////////////////////////////////////
    
    override public void InitValues()
    {
        // The id and name come from the base record and are passed first, as in the role and shop
        // records.
        AddValue("id", this.id.ToString());
        AddValue("name", this.name);
        AddValue(namePic_技能名称图, this.namePic);
        AddValue(describe_技能描述, this.describe);
        // icon is declared as a float here, so its text is a number formatted in the current
        // culture.
        AddValue(icon_技能Logo, this.icon.ToString());
        AddValue(cd_技能CD, this.cd.ToString());
        AddValue(triggerRatio_triggerRatio, this.triggerRatio.ToString());
        AddValue(hurtRate_hurtRate, this.hurtRate.ToString());
        AddValue(addHp_添加血量, this.addHp.ToString());
        AddValue(buffId_BuffID, this.buffId.ToString());
        AddValue(buffTarget_buffTarget, this.buffTarget.ToString());
        AddValue(bufferRound_bufferRound, this.bufferRound.ToString());
        AddValue(buffRatio_buffRatio, this.buffRatio.ToString());
    }
}
