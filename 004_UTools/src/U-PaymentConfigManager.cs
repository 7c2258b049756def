/*
 * Loads the payment table from a JSON TextAsset under Resources and indexes it into three static
 * lookup tables. It tries a channel-specific file first, then one named after the script define
 * symbol, then the default. Parse turns the JSON into charge points (money per charge id) and
 * per-item configs, and UPayConfigItem.Init expands each config's content string into sorted
 * UPayItem price tiers. Charges must be stored before items are initialised, because Init reads
 * each tier's RMB price through GetCharge. Callers then query GetPayConfigItem by item id, count
 * and reason, and UPayItem applies its rewards through UPlayerUtils and UInnerDataManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UTools;
/// <summary>
/// 计费管理器
/// </summary>
public class UPaymentConfigManager
{
    //由于需求变更道具和材料均可以购买，code做微调，由之前 isBuy ：1 材料 2 是装备 变更为 0 升级 1购买 
    /*
     * isBuy	0				1			2			3	
     * 类型	升级	购买	一键满级	特殊
     */
    private const string CFG_NAME = "UDatapayConfig";

    /// <summary>
    /// Keyed by itemId; a later config with the same itemId replaces the earlier one, and the
    /// tables are not cleared, so calling Initialize again only overwrites matching keys.
    /// </summary>
    private static Dictionary<int, UPayConfigItem> configs = new Dictionary<int, UPayConfigItem>();
    /// <summary>
    /// Keyed by cId and filled before configs, since UPayConfigItem.Init looks RMB prices up here.
    /// </summary>
    private static Dictionary<int, UChargeItem> charges = new Dictionary<int, UChargeItem>();
    /// <summary>
    /// Only tiers whose parsed id is 0 or more are indexed here, so tiers keeping the default id of
    /// -2 stay out.
    /// </summary>
    private static Dictionary<int, UPayItem> _payItems = new Dictionary<int, UPayItem>();


    /// <summary>
    /// 加载配置表
    /// </summary>
    internal static void Initialize()
    {
        UnityEngine.Debug.LogError("Initialize");
		UPayConfigs payConfigs = null;
		string mPath = "CFG/";
		string channelId = USDKUtils.UChannelID.Current;
		string resName = "";
		string scriptDefineSymbol = "";
        TextAsset content = null;
        //优先使用渠道版计费文件（名字含有渠道）
        if (content == null || string.IsNullOrEmpty(content.text))
        {
            // First try, for example CFG/UDatapayConfig-v followed by the lower-cased channel id;
            // Resources.Load gives null when no such TextAsset exists, which lets the next
            // fallback run.
            resName = mPath + CFG_NAME + "-v" + channelId.ToLower();
            content = Resources.Load(resName, typeof(TextAsset)) as TextAsset;
        }
        //次使用马甲版计费文件（名字含有渠道）
        if (content == null || string.IsNullOrEmpty(content.text))
        {
            // Second try uses the script define symbol as given, without lower-casing.
            scriptDefineSymbol = USDKManager.Instance.scriptDefineSymbol;
            resName = mPath + CFG_NAME + "-v" + scriptDefineSymbol;
            content = Resources.Load(resName, typeof(TextAsset)) as TextAsset;
        }
        //然后使用默认计费文件（名字不含有渠道）
        if (content == null || string.IsNullOrEmpty(content.text))
        {
            content = Resources.Load(mPath + CFG_NAME, typeof(TextAsset)) as TextAsset;
        }
        
        // Only a missing asset is rejected here; an asset with empty text reaches Parse, which
        // returns null for it.
        if (content == null)
        {
            UnityEngine.Debug.LogError("计费表加载失败，请检查配置文件(" + mPath + "/UDatapayConfig)是否存在或者是否有效");
            return;
        }
        payConfigs = Parse(content.text);

        if (payConfigs == null)
        {
            UnityEngine.Debug.LogError("计费表加载失败，请检查配置文件(" + mPath + "/UDatapayConfig)是否存在或者是否有效");
            return;
        }
        // Charges go in first because item Init below resolves chargeId to priceInRMB through
        // GetCharge; filling items first would make those lookups find nothing.
        for (int i = 0; i < payConfigs.charges.Count; i++)
        {
            UChargeItem item = payConfigs.charges[i];
            charges[item.cId] = item;
        }

        for (int i = 0; i < payConfigs.items.Count; i++)
        {
            UPayConfigItem item = payConfigs.items[i];

            // Init expands the content string into datas before the item and its tiers are
            // indexed.
            item.Init();

            configs[item.itemId] = item;

            for (int j = 0; j < item.datas.Count; j++)
            {
                UPayItem d = item.datas[j];
                if (d.id < 0) continue;
                _payItems[d.id] = d;
            }
        }
    }
    
    /// <summary>
    /// Returns null for empty text or when the top level is not a JSON object; a missing items or
    /// charges array just leaves that list empty.
    /// </summary>
    private static UPayConfigs Parse(string content)
	{
		if(string.IsNullOrEmpty(content)) return null;
		
		Dictionary<string, object> json = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;

		if (json == null) return null;
		
		UPayConfigs configs = new UPayConfigs();
		
		// Numbers are read through their string form with int.Parse or float.Parse, so a value
		// that does not parse throws out of Parse and Initialize.
		List<object> items = json.ContainsKey("items") ? json["items"] as List<object> : null;
		List<object> charges = json.ContainsKey("charges") ? json["charges"] as List<object> : null;
		
		if(items != null && items.Count > 0)
		{
			for (int i = 0; i < items.Count; i++)
			{
				Dictionary<string, object> item = items[i] as Dictionary<string, object>;
				if(item == null) continue;
				
				UPayConfigItem data = new UPayConfigItem();
				// A missing itemId defaults to 0; a missing or null content becomes an empty
				// string so Init can still split it.
				data.itemId = item.ContainsKey("itemId") ? int.Parse(item["itemId"].ToString()) : 0;
                if (item.ContainsKey("content") && item["content"] !=null)
                {
                     data.content = item["content"].ToString();
                }
                else
                {
                    data.content = "";
                }
				configs.items.Add(data);
			}
		}
		
		if(charges != null && charges.Count > 0)
		{
			for (int i = 0; i < charges.Count; i++)
			{
				Dictionary<string, object> charge = charges[i] as Dictionary<string, object>;
				if(charge == null) continue;
				
				UChargeItem data = new UChargeItem();
				data.cId = charge.ContainsKey("cId") ? int.Parse(charge["cId"].ToString()) : 0;
				data.money = charge.ContainsKey("money") ? float.Parse(charge["money"].ToString()) : 0;
				data.desc = charge.ContainsKey("desc") ? charge["desc"].ToString() : "";
				// Stored as an integer flag: any value above 0 means true, 0 or below means false.
				data.isGift = charge.ContainsKey("isGift") ? int.Parse(charge["isGift"].ToString()) > 0 : false;
				configs.charges.Add(data);
			}
		}

		return configs;
	}

    /// <summary>
    /// Returns null for an unknown item id.
    /// </summary>
    internal static UPayConfigItem GetPayConfig(int itemId) 
    {
        UPayConfigItem config = null;
        configs.TryGetValue(itemId, out config);

        return config;
    }

    /// <summary>
    /// 获取支付信息
    /// </summary> 
    /// <param name="itemId">物品ID</param>
    /// <param name="count">数量</param>
	/// <param name="reason">购买\签到\升级\一键满级</param>
    /// <param name="forceMath">购买时强制匹配，必须是购买多少个就去找多少个的配置</param>
    /// <returns></returns>
    internal static UPayItem GetPayConfigItem(int itemId, int count, UDealPayReason reason, bool forceMath = false)
    {
        // Scans datas, sorted by isBuy then count, for the first tier whose isBuy equals reason
        // and whose count fits: exactly when forceMath, otherwise at least count. Example with
        // counts 1, 5, 10 for that reason: count 7 gives 10, forced 5 gives 5, forced 7 gives
        // null.
        UPayConfigItem payConfigItem = GetPayConfig(itemId);
        if(payConfigItem == null) return null;

        UPayItem result = null;
        UPayItem resultEnd = null;
        for (int i = 0; i < payConfigItem.datas.Count; i++)
        {
            if (payConfigItem.datas[i].isBuy == (int)reason)
            {
                // Holds the last tier of the matching reason, which after sorting is the one with
                // the largest count.
                resultEnd = payConfigItem.datas[i];
                bool suitable = false;
                if (forceMath)
                {
                    suitable = resultEnd.count == count;
                }
                else
                {
                    suitable = resultEnd.count >= count;
                }
                if (suitable)
                {
                    result = payConfigItem.datas[i];
                    break;
                }
            }
        }
        // For item ids 1 and 2 only, a non-forced request larger than every tier falls back to
        // resultEnd; in the example above, count 12 gives 10. For other ids, when forced, or when
        // no tier has that reason, the result stays null.
        if (result == null)// 找不到匹配的数量
        {
            // 如果是材料 道具
            if (itemId == 2 || itemId == 1)
            {
                if (!forceMath)
                {// 若非强制匹配，则默认返回数值最大的选项
                    result = resultEnd;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns null for an unknown charge id.
    /// </summary>
    internal static UChargeItem GetCharge(int chargeId)
    {
        UChargeItem charge = null;
        charges.TryGetValue(chargeId, out charge);
        return charge;
    }
}

/// <summary>
/// Holder for the two lists Parse produces.
/// </summary>
[System.Serializable]
class UPayConfigs
{
    public List<UPayConfigItem> items = new List<UPayConfigItem>();
    public List<UChargeItem> charges = new List<UChargeItem>();
}

/// <summary>
/// One row of the items array: content packs every price tier for itemId, and Init expands it into
/// datas.
/// </summary>
[System.Serializable]
class UPayConfigItem
{
    public int itemId;
    public string content;

    internal List<UPayItem> datas = new List<UPayItem>();

    internal void Init()
    {
        // Tiers are separated by '|' and fields by '_': index 0 isBuy, 1 count, 2 coin price, 3
        // diamond price, 4 fragment list, 6 priceInLess, 7 chargeId, 8 reward string and an
        // optional 9 id. An empty content still yields one element.
        string[] _datas = content.Split('|');
        //逐条数据分析
        for (int i = 0; i < _datas.Length; i++)
        {
            UPayItem data = new UPayItem();
            // Any parse or lookup failure lands in the empty catch, and the tier is still added
            // with the fields set before the failure, the rest keeping defaults such as id -2.
            try
            {
                //商品、价格、金额
                string[] _data = _datas[i].Split('_');
                data.isBuy = int.Parse(_data[0]);
                data.count = int.Parse(_data[1]);
                data.priceInCoin = int.Parse(_data[2]);
                data.priceInDiamond = int.Parse(_data[3]);
                string _priceData = _data[4];
                if (!string.IsNullOrEmpty(_priceData))
                {
                    data.priceInFragments = new List<UInternalItem>();
                    // Fragment costs are '#'-separated itemId*count pairs, for example 3*2#4*1
                    // gives two costs; pieces without '*' are skipped.
                    string[] _priceItem = _priceData.Split('#');
                    for (int j = 0; j < _priceItem.Length; j++)
                    {
                        if (!_priceItem[j].Contains("*")) continue;
                        string[] _itemItem = _priceItem[j].Split('*');
                        UInternalItem itm = new UInternalItem();
                        itm.itemId = int.Parse(_itemItem[0]);
                        itm.Count = int.Parse(_itemItem[1]);
                        data.priceInFragments.Add(itm);
                    }
                }

                data.priceInLess = int.Parse(_data[6]);
                data.chargeId = int.Parse(_data[7]);
                data.giveReward = _data[8];
                // A positive chargeId takes its RMB price from the charges table; otherwise -1
                // marks no RMB price.
                if(data.chargeId > 0)
				{
					var charge = UPaymentConfigManager.GetCharge(data.chargeId);
                    data.priceInRMB = charge.money;
				}
                else
                {
                    data.priceInRMB = -1;
                }
                // The tenth field is optional; when it is present but not a number, TryParse sets
                // id to 0, which Initialize then indexes.
                if(_data.Length >= 10)//计费点和报表支付物品
                {
                    int.TryParse(_data[9], out data.id);
                }

            }
            catch (Exception)
            {
            }
            datas.Add(data);
        }

        // Sorting through CompareTo puts tiers in isBuy then count order, which lets
        // GetPayConfigItem find the smallest fitting count first.
        datas.Sort();
    }
}

/// <summary>
/// One price tier: the cost of buying or upgrading count units, its reward payload and an optional
/// id.
/// </summary>
[System.Serializable]
public class UPayItem : System.IComparable<UPayItem>
{
	public int isBuy;
	public int count;//升级等级 或 购买数量
	
	public int priceInCoin;
	public int priceInDiamond;
    public List<UInternalItem> priceInFragments;
	public float priceInRMB;
	public int priceInLess;//白表中的数量表示：会在页面中显示醒目提示（相当于策划原来的配置中的计费点价格）
	
	public int chargeId;
	
	public string giveReward;
	
	/// <summary>
	/// giveReward holds rewards separated by '*', each parsed by UPayRewardInfo.Parse; empty pieces
	/// come back null and are dropped.
	/// </summary>
	public List<UPayRewardInfo> GetRewards()
	{
		List<UPayRewardInfo> rewardInfo = new List<UPayRewardInfo>();
		
		string[] items = giveReward.Split('*');
		for (int i = 0; i < items.Length; i++)
		{
			UPayRewardInfo reward = UPayRewardInfo.Parse(items[i]);
			if(reward == null) continue;
			rewardInfo.Add(reward);
		}
		
		return rewardInfo;
	}
	
	/// <summary>
	/// Applies each reward by its type; a type outside the three handled cases does nothing.
	/// </summary>
	public void GiveReward()
	{
		List<UPayRewardInfo> rewardInfo = GetRewards();
		
		for (int i = 0; i < rewardInfo.Count; i++)
		{
			UPayRewardInfo info = rewardInfo[i];
			switch (info.type)
			{
				case UPayRewardType.保存键值:
					UPlayerUtils.Save(info.key, info.value);
					break;
				case UPayRewardType.升级物品:
					UInnerDataManager.UpgradeItemLevel(info.itemId, info.count);
					break;
				case UPayRewardType.添加物品:
					UInnerDataManager.ChangeItemCount(info.itemId, info.count);
					break;
			}
		}
	}

    //增加一个配置项id作为和触发时用的物品类型进行区分
    public int id = -2;
	
	/// <summary>
	/// Ascending by isBuy, then by count, through subtraction; for example counts 5 and 10 with
	/// equal isBuy compare as -5.
	/// </summary>
	public int CompareTo(UPayItem other)
	{
		if(this.isBuy == other.isBuy)
		{
			return this.count - other.count;
		}
		else
		{
			return this.isBuy - other.isBuy;
		}
	}


    /// <summary>
    /// Builds a display string from every positive price, then adds a count phrase and an action
    /// prefix. Example: isBuy 1, count 5, priceInCoin 100, priceInLess 80 gives 购买 5个需要100金币(80);
    /// followed by three spaces. With no price at all the text says free.
    /// </summary>
    public override string ToString()
    {
        string str = "";
        if (this.priceInCoin > 0)
        {
            str += this.priceInCoin + "金币";
            if (this.priceInLess > 0)
                str = str + "(" + this.priceInLess + ")";
            str = str + ";   ";
        }
        if (this.priceInDiamond > 0)
        {
            str += this.priceInDiamond + "钻石";
            if (this.priceInLess > 0)
                str = str + "(" + this.priceInLess + ")";
            str = str + ";   ";
        }
        if (this.priceInFragments != null && this.priceInFragments.Count > 0)
        {
            for (int i = 0; i < this.priceInFragments.Count; i++)
            {
                string itmName = UInnerDataManager.GetItemName(this.priceInFragments[i].itemId);
                str += "材料：" + itmName + " * " + this.priceInFragments[i].Count + "；";
            }
        }
        if (this.chargeId > 0)
        {
            str = str + "￥" + this.priceInRMB + "(计费点" + this.chargeId + ")";
        }
        if (string.IsNullOrEmpty(str))
        {
            if (this.isBuy == 1)
            {
                str = str + this.count + "个免费";
            }
            else if (this.isBuy == 0)
            {
                str = str + this.count + "级免费";
            }
            else
            {
                str = str + "免费";
            }
        }
        else
        {
            if (this.isBuy == 1)
            {
                str = this.count + "个需要" + str;
            }
            else if (this.isBuy == 0)
            {
                str = this.count + "级需要" + str;
            }
            else
            {
                str = "需要" + str;
            }
        }
        // Any isBuy other than 0 or 1, including 2 and 3, gets the 一键满级 label.
        if (this.isBuy == 1)
        {
            str = "购买 " + str;
        }
        else if (this.isBuy == 0)
        {
            str = "升级 " + str;
        }
        else
        {
            str = "一键满级 " + str;
        }
        return str;
    }
}

public class UPayRewardInfo
{
	/// <summary>
	/// Expects at least five '$'-separated fields (type, itemId, count, key, value); fewer makes
	/// the indexing throw, and only an empty string returns null.
	/// </summary>
	public static UPayRewardInfo Parse(string data)
	{
		if(string.IsNullOrEmpty(data)) return null;
		
		string[] items = data.Split('$');
		
		UPayRewardInfo reward = new UPayRewardInfo();
		reward.type = (UPayRewardType)int.Parse(items[0]);
		reward.itemId = int.Parse(items[1]);
		reward.count = int.Parse(items[2]);
		reward.key = items[3];
		reward.value = items[4];
		return reward;
	}

	public UPayRewardType type;
    //添加物品数据，物品ID有配合表中进行
    //升级物品等级，物品ID有配合表中进行
	public int itemId = -1;//物品类型
	public int count = -1;//添加或升级数量
	
	public string key = "";
	public string value = "";
}
/// <summary>
/// Charge point from the charges array, keyed by cId in UPaymentConfigManager.
/// </summary>
public class UChargeItem
{
    private int _cId;
    /// <summary>
    /// 计费ID
    /// </summary>
    public int cId
    {
        get
        {
            return _cId;
        }
        set
        {
            _cId = value;
        }
    }

    private float _money;
    /// <summary>
    /// 计费点金额
    /// </summary>
    public float money
    {
        get
        {
            return _money;
        }
        set
        {
            _money = value;
        }
    }

    private string _desc;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc
    {
        get
        {
            return _desc;
        }
        set
        {
            _desc = value;
        }
    }

    private bool _isGift;
    public bool isGift
    {
        get
        {
            return _isGift;
        }
        set
        {
            _isGift = value;
        }
    }
}
