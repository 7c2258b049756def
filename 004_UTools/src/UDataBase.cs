/*
 * Abstract base for data records: the parser fills id, name and dataType, then calls InitValues,
 * where a subclass can fill a private string table through AddValue for CheckProperty to query.
 */
using System.Collections.Generic;

public abstract class UDataBase
{

    public const string id_物品ID = "id";
    public const string name_名称 = "name";


    public int id;//物品ID
    public string name;//名称
    public string dataType;

    private Dictionary<string, string> Values = new Dictionary<string, string>();

    public abstract void InitValues();

    /// <summary>
    /// Returns false for an unknown key; otherwise the match is exact string equality, so a stored
    /// "3" against "03" is false.
    /// </summary>
    public bool CheckProperty(string __propertyName, string __value)
    {
        if (!Values.ContainsKey(__propertyName))
            return false;

        if (Values[__propertyName] == __value)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Indexer assignment, so a repeated key overwrites the old value instead of throwing.
    /// </summary>
    public void AddValue(string key, string value)
    {
        Values[key] = value;
    }

    /// <summary>
    /// Splits on commas, and a piece that fails to parse becomes 0, so "1,x,3" gives [1,0,3]; an
    /// empty string gives [0].
    /// </summary>
    protected int[] ParseToIntArray(string data)
    {
        int[] result = null;
        string[] strs = data.Split(',');
        if (strs != null && strs.Length > 0)
        {
            result = new int[strs.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                int num = 0;
                int.TryParse(strs[i], out num);
                result[i] = num;
            }
        }
        return result;
    }
}
