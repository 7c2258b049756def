/*
 * Turns the bundle list text into ABInfoVO records, kept in list order and by name. Count, the
 * indexer, TryGetValue and Version only reflect the text after ReadAllVO has run.
 */
using System.Collections.Generic;

/// <summary>
/// 资源列表: the first line is the version (the time the bundles were built), then one bundle a
/// line, "name,crc,size,dep;dep" with the deps given as line numbers of the bundles (0-based).
/// </summary>
public class ABInfoData
{
    private string info = "";
    private List<ABInfoVO> list = new List<ABInfoVO>();
    private Dictionary<string, ABInfoVO> byName = new Dictionary<string, ABInfoVO>();

    public ulong Version { get; private set; }

    public int Count
    {
        get { return list.Count; }
    }

    public ABInfoVO this[int index]
    {
        get { return list[index]; }
    }

    public ABInfoData()
    {
    }

    public ABInfoData(string info)
    {
        this.info = info;
    }

    public void ReadAllVO()
    {
        list.Clear();
        byName.Clear();
        // Carriage returns are removed so that CRLF text splits like LF.
        string[] lines = info.Replace("\r", "").Split('\n');
        ulong version = 0;
        // An empty or non-numeric first line leaves Version at 0 without throwing.
        ulong.TryParse(lines[0], out version);
        Version = version;
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length == 0) continue;
            string[] fields = lines[i].Split(',');
            ABInfoVO vo = new ABInfoVO();
            vo.name = fields[0];
            // The id is the record's position in the list, and blank lines do not advance it.
            vo.id = list.Count;
            // Unlike the version, a missing or non-numeric crc or size throws here.
            vo.crc = ulong.Parse(fields[1]);
            vo.size = uint.Parse(fields[2]);
            if (fields.Length > 3)
            {
                foreach (string dep in fields[3].Split(';'))
                {
                    if (dep.Length > 0) vo.dep.Add(int.Parse(dep));
                }
            }
            list.Add(vo);
            // With duplicate names, both records stay in the list, but lookup by name returns the
            // later one.
            byName[vo.name] = vo;
        }
    }

    public bool TryGetValue(string name, out ABInfoVO vo)
    {
        return byName.TryGetValue(name, out vo);
    }
}
