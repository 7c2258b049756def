// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/DataSystem/UMgrResearch.cs

// 插入自定义文本码
//#BEGINCODE#
public class UMgrResearch
{
	/// <summary>
	/// Holds every UDataResearch row, sorted once in the constructor.
	/// </summary>
	private UDataResearch[] data;

	public UMgrResearch()
	{
		var list = UDataManager.Find<UDataResearch>();
		data = list.ToArray();
		// Rows are sorted by ascending sequence. Array.Sort is not stable, so rows that share a
		// sequence have no fixed order.
		System.Array.Sort(data, (a, b) => a.sequence > b.sequence ? 1 : (a.sequence < b.sequence ? -1 : 0));
	}

	/// <summary>
	/// Only rows with view true reach the callback. It gets the row, its index in the sorted array
	/// (hidden rows still count) and the full length, and returning true stops the loop.
	/// </summary>
	public void LoopData(System.Func<UDataResearch, int, int, bool> callback)
	{
		for (int i = 0, imax = data.Length; i < imax; i++)
		{
			var dt = data[i];
			if (dt.view)
                if (callback(dt, i, imax)) return;
		}
	}
}
