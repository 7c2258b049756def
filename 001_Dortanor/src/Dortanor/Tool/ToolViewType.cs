using UnityEngine;

namespace Dortanor.Tool
{
	enum ToolViewType
	{
		/// <summary>
		/// Values are fixed so saved or indexed selections stay aligned.
		/// </summary>
		TOOL = 0,// 工具界面
		LOG = 1,// 日志解析
		TIME_SCALE = 2,// 时间临时缩放
		FPS = 3,// 帧率显示
	}
}
