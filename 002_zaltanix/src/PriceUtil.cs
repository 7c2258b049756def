/*
 * Looks up a localized price string under "price_GP_" followed by the pay item's chargeId.
 */
using UnityEngine;

// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/Utilities/PriceUtil.cs

// 插入自定义文本码
//#BEGINCODE#
public class PriceUtil
{
	public static string GetPrice(UPayItem payItem)
	{
		return Language.Get("price_GP_" + payItem.chargeId);
	}
}
