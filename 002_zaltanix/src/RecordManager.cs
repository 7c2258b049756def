/*
 * Two nested classes group string key constants: one holds a mini-game name, the other holds keys
 * for recorded video-related counters, a cooldown and reward progress. Nothing here reads or
 * writes those keys.
 */
using UnityEngine;

// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/Manager/RecordManager.cs

// 插入自定义文本码
//#BEGINCODE#
public class RecordManager
{
	// 小型游戏相关Key名字
	public class GeneratorNameData
	{
		public const string JungleRideName = "JUNGLE_RIDE";

	}
	// 记录数据相关
	public class RecordData
	{
		// 门视频次数 小于等于0婶门时会显示表情动画并消失
		public const string DOORVIDECOUNT = "DOORVIDECOUNT";
		// 雇佣员工视频次数
		public const string HIREVIDEOCIUNT = "HIREVIDEOCIUNT";
		// 当前免费视频次数
		public const string CURFREEVIDEOCOUNT = "CURFREEVIDEOCOUNT";
		// 金钥匙视频宝箱冷却时间
		public const string KEYVIDEPBOXCDTIME = "KEYVIDEPBOXCDTIME";
		// 记录视频奖励进度
		public const string USERVIDEOREWARDSTEP = "USERVIDEOREWARDSTEP";
	}
}
