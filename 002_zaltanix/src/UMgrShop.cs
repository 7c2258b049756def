// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/DataSystem/UMgrShop.cs

// 插入自定义文本码
//#BEGINCODE#
public class UMgrShop
{
    /// <summary>
    /// Rows are kept in the order UDataManager.Find returns them.
    /// </summary>
    private UDataShop[] data;

    public int DataCount
    {
        get { return data.Length; }
    }

    public UMgrShop()
    {
        var list = UDataManager.Find<UDataShop>();
        data = list.ToArray();
    }
    public UDataShop GetDataForId(int id)
    {
        // Ids are mapped to positions counting from 5000 in that order. With 3 rows, ids 5000 to
        // 5002 resolve to indexes 0 to 2, and 5003 or any id below 5000 returns null.
        if (id < 5000 || id >= 5000 + data.Length)
        {
            return null;
        }
        return data[id - 5000];
    }

    /// <summary>
    /// A linear search on id that does not depend on row order. When no row matches, it logs an
    /// error and returns null.
    /// </summary>
    public UDataShop GetDataByShopID(int id)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].id == id)
                return data[i];
        }

        DortanorLog.Error(string.Format("获取商品id:{0}数据为空", id));
        return null;
    }
    /// <summary>
    /// Visible rows only. The index and length count every row, and a true return from the callback
    /// ends the loop.
    /// </summary>
    public void LoopData(System.Func<UDataShop, int, int, bool> callback)
    {
        for (int i = 0, imax = data.Length; i < imax; i++)
        {
            var dt = data[i];
            if (dt.view)
                if (callback(dt, i, imax)) return;
        }
    }
}
