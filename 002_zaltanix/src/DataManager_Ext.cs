/*
 * Stores per-id integer levels and counts through UPlayerUtils, under keys made of a prefix plus
 * the id, and sends purchases for those ids to the UPay SDK. Pay looks up the pay-config item for
 * an id, a reason and a count or level. It then hands the item to Buy, Upgrade or QuickUpgrade and
 * reports a bool once the SDK callback returns a result code. Level purchases always target the
 * level after the stored one. The DATA helpers fetch config rows by id and look up their pay
 * items.
 */
using UnityEngine;
using KV;
using System;
using UTools;
using Zaltanix.IdleMarket;

// 脚本唯一路径
//#BEGINPATH#Scripts/Base/Global/DataManager_Ext.cs

// 插入自定义文本码
//#BEGINCODE#
public class DataID
{
	/// <summary>
	/// These ids also serve as key suffixes for DataManager storage. DataSupport treats DIAMOND and
	/// COIN specially, keeping coins in market money rather than in the count store.
	/// </summary>
	public const int DIAMOND = 1;		// 钻石
	public const int COIN = 2;         // 硬币
	public const int MAJOR = 3;
	public const int MAJOR_HALF = 4;
	public const int GOLD_DOOR = 5;    // 金门
	public const int OfflineMultiply = 101;
	public const int NORMALEGG = 5500;
	public const int EPICEGG = 5501;
}


public static class DataManager
{
	#region INT
	/// <summary>
	/// Each key is the prefix followed by the id. For example, the level of id 5 is stored under
	/// "DataManagerL5" and the count of id 2 under "DataManagerC2".
	/// </summary>
	private const string KEY_LEVEL = "DataManagerL";
	private const string KEY_COUNT = "DataManagerC";
	private const string KEY_EXP = "DataManagerE";
	public static int GetLevel(int id, int level = 0)
	{
		return UPlayerUtils.GetInt(KEY_LEVEL + id, level);
	}
	/// <summary>
	/// This is a read-modify-write. The delta is added to the stored level, which reads as 0 when
	/// unset, so a negative delta lowers the level.
	/// </summary>
	public static void AddLevel(int id, int level)
	{
		SetLevel(id, GetLevel(id) + level);
	}
	public static void SetLevel(int id, int level)
	{
		UPlayerUtils.Save(KEY_LEVEL + id, level);
	}

	public static int GetCount(int id)
	{
		return UPlayerUtils.GetInt(KEY_COUNT + id, 0);
	}
	public static void SetCount(int id, int count)
	{
		UPlayerUtils.Save(KEY_COUNT + id, count);
	}
	public static void AddCount(int id, int count)
	{
		UPlayerUtils.Save(KEY_COUNT + id, GetCount(id) + count);
	}
	/// <summary>
	/// The count is deducted only when enough is stored. With a count of 5, using 3 leaves 2 and
	/// returns true. Using 6 returns false and leaves the 5 untouched.
	/// </summary>
	public static bool UseCount(int id, int useCount)
	{
		int count = GetCount(id);
		if (count >= useCount)
		{
			SetCount(id, count - useCount);
			return true;
		}
		else
		{
			return false;
		}
	}
	#endregion

	#region PAY

	public static UPayItem GetPayCount(int dataId)
	{
		return GetPay(dataId, UDealPayReason.Count,1);
	}

	/// <summary>
	/// The lookup uses the next level, stored level + 1, which is the same level that PayLevel
	/// charges for.
	/// </summary>
	public static UPayItem GetPayLevel(int dataId)
	{
		return GetPay(dataId,UDealPayReason.Level, GetLevel(dataId) + 1);
	}

	public static UPayItem GetPay(int dataId,UDealPayReason reason, int countOrLevel)
	{
		return USDKUtils.UPay.GetPayConfigItem(dataId, countOrLevel, reason, false);
	}

	public static void PayLevel(int id, Action<bool> action = null)
	{
		Pay(id, UDealPayReason.Level, GetLevel(id)+1, action);
	}

	public static void PayCount(int id, Action<bool> action = null)
	{
		Pay(id, UDealPayReason.Count, 1, action);
	}

	/// <summary>
	/// transId is always -1 here. An unlisted reason returns at once without calling action. Each
	/// SDK callback turns the result into a bool, true only for PayOk, and the last argument passed
	/// to the SDK is the negation of isVideoVersion.
	/// </summary>
	public static void Pay(int dataId,UDealPayReason reason,int countOrLevel ,Action<bool> action=null)
	{
		DortanorLog.Log("购买", reason, dataId, countOrLevel);
		int transId = -1;
		UPayItem item;
		switch (reason)
		{
			default:
				return;

			case UDealPayReason.Count:

				item = USDKUtils.UPay.GetPayConfigItem(dataId, countOrLevel, UDealPayReason.Count, false);
				USDKUtils.UPay.Buy(item, dataId, countOrLevel, transId, true, delegate (UPayResult uPayReason, int itemID, int itemCount)
				{
					bool flag = uPayReason.code == UPayResultCode.PayOk;
					DortanorLog.Log("消费结果 购买", flag, uPayReason.code);
					action?.Invoke(flag);
				}, !LogControl.Instance.isVideoVersion);
				
				break;
			case UDealPayReason.Level:
				item = USDKUtils.UPay.GetPayConfigItem(dataId, countOrLevel, UDealPayReason.Level, false);
				// In the video build, a level item priced in diamonds is checked against the
				// stored count of id 1 (DIAMOND). For example, a price of 50 with 30 stored shows
				// a tip and returns, and action is never invoked.
				if (LogControl.Instance.isVideoVersion)
				{
					if (item.priceInDiamond>0)
					{
						if (!(GetCount(1) >= item.priceInDiamond))
						{
							TipUtil.Show("UI_CURRENCY_EMPTY");
							return;
						}
					}
				}
				USDKUtils.UPay.Upgrade(item, dataId, countOrLevel, transId, delegate (UPayResult uPayReason, int itemID, int itemCount)
				{
					bool flag = uPayReason.code == UPayResultCode.PayOk;
					DortanorLog.Log("消费结果 升级", flag, uPayReason.code);
					action?.Invoke(flag);
				}, !LogControl.Instance.isVideoVersion);
				break;
			case UDealPayReason.MaxLevel:
				item = USDKUtils.UPay.GetPayConfigItem(dataId, countOrLevel, UDealPayReason.MaxLevel, false);
				// The id is saved before QuickUpgrade starts, so it is recorded whatever the
				// purchase result turns out to be.
				UPlayerUtils.Save("SaveQickUpgradeId", dataId);
				USDKUtils.UPay.QuickUpgrade(item, dataId, countOrLevel, transId, delegate (UPayResult uPayReason, int itemID, int itemCount)
				{
					bool flag = uPayReason.code == UPayResultCode.PayOk;
					DortanorLog.Log("消费结果 一键满级", flag, uPayReason.code);
					action?.Invoke(flag);
				}, !LogControl.Instance.isVideoVersion);
				break;
		}
	}


	#endregion

	#region DATA
	public static UDataBase getDataByID(int id) { return UDataManager.GetValueById(id); }

	/// <summary>
	/// getPayParam returns buyCount for every reason, so this gives the same result as
	/// getPayItemCustom(reason, buyCount).
	/// </summary>
	public static UPayItem getPayItem(this UDataBase data, UDealPayReason reason, int buyCount = 1)
	{
		return data.getPayItemCustom(reason, getPayParam(data, reason, buyCount));
	}

	// 获取对应数据的内容
	public static UPayItem getPayItemCustom(this UDataBase data, UDealPayReason reason, int countOrLevel)
	{
		return USDKUtils.UPay.GetPayConfigItem(data.id, countOrLevel, reason, false);
	}

	// 获取购买参数
	private static int getPayParam(UDataBase data, UDealPayReason reason, int buyCount)
	{
		switch (reason)
		{
			case UDealPayReason.Count: return buyCount;
		}

		return buyCount;
	}
	#endregion
}
