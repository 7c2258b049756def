/*
 * A static wrapper over UPlayerUtils that saves float, int and string values by key and reads them
 * back. The static type of the value chooses the overload, and only the int getter takes a
 * default, 0 when omitted.
 */
using UnityEngine;
using UTools;

// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/Support/SaveDataManager.cs

// 插入自定义文本码
//#BEGINCODE#
public class SaveDataManager
{
	public static void SaveData(string key, float value)
	{
		UPlayerUtils.Save(key, value);
	}
	public static void SaveData(string key, int value)
	{
		UPlayerUtils.Save(key, value);
	}
	public static void SaveData(string key, string value)
	{
		UPlayerUtils.Save(key, value);
	}

	public static float GetFloatData(string key)
	{
		return UPlayerUtils.GetFloat(key);
	}
	public static int GetIntData(string key, int defaultValue = 0)
	{
		return UPlayerUtils.GetInt(key, defaultValue);
	}
	public static string GetStrData(string key)
	{
		return UPlayerUtils.GetString(key);
	}
}
