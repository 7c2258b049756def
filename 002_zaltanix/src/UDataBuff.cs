// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/DataSystem/UDataBuff.cs

// 插入自定义文本码
//#BEGINCODE#
public class UDataBuff : UDataBase
{

    /// <summary>
    /// Each constant is the key InitValues uses for the property of the same name; the part of the
    /// identifier after the underscore is only a label.
    /// </summary>
    public const string memo_memo = "memo";//备忘（类型）

    public const string ani_ani = "ani";//动画控制器

    public const string status_status = "status";//状态（0加成，1减益，2减时）

    public const string triggerRate_触发概率 = "triggerRate";//触发概率

    public const string attackAdd_攻击加成 = "attackAdd";//攻击加成

    public const string defenceAdd_防御加成 = "defenceAdd";//防御加成

    public const string speedAdd_速度加成 = "speedAdd";//速度加成

    public const string dodgeAdd_闪避加成 = "dodgeAdd";//闪避加成

    public const string critRate_必杀概率 = "critRate";//必杀概率

    public const string isRemove_isRemove = "isRemove";//是否可移除

    public const string cdTime_CD时间 = "cdTime";//CD时间

    public int memo { get; set; }

    public int ani { get; set; }

    public int status { get; set; }

    public int triggerRate { get; set; }

    public int attackAdd { get; set; }

    public int defenceAdd { get; set; }

    public int speedAdd { get; set; }

    public int dodgeAdd { get; set; }

    public int critRate { get; set; }

    public bool isRemove { get; set; }

    public int cdTime { get; set; }


    /// <summary>
    /// Copies every property into the base class's key/value store through AddValue. Numbers and
    /// the isRemove bool go through ToString, so isRemove is stored as "True" or "False". The id
    /// and name entries use literal keys rather than these constants.
    /// </summary>
    public override void InitValues()
    {
		AddValue("id" , id.ToString()); //编号
		AddValue("name" , name); //物品名，备忘（buffType）

		AddValue(memo_memo , memo.ToString());
		AddValue(ani_ani , ani.ToString());
		AddValue(status_status , status.ToString());
		AddValue(triggerRate_触发概率 , triggerRate.ToString());
		AddValue(attackAdd_攻击加成 , attackAdd.ToString());
		AddValue(defenceAdd_防御加成 , defenceAdd.ToString());
		AddValue(speedAdd_速度加成 , speedAdd.ToString());
		AddValue(dodgeAdd_闪避加成 , dodgeAdd.ToString());
		AddValue(critRate_必杀概率 , critRate.ToString());
		AddValue(isRemove_isRemove , isRemove.ToString());
		AddValue(cdTime_CD时间 , cdTime.ToString());

	}
    /// <summary>
    /// These constants bound this row type's ids at 3000 and 3999. They sit apart from the other
    /// row types here, such as 4000 to 4999 for equipment and 6001 to 6999 for research.
    /// </summary>
    public const int MIN_ID = 3000;
    public const int MAX_ID = 3999;
}
