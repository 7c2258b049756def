/*
 * Maps a data record to its UDataType by parsing the record's dataType string as an enum member
 * name. Each parsed name is cached in a static dictionary shared by all calls, and id lookups go
 * through UDataManager.GetValueById first.
 */
using System;
using System.Collections.Generic;

public class UDataUtils
{
    static private Dictionary<string, UDataType> typeCache = new Dictionary<string, UDataType>();

    /// 获取数据类型信息
    public static UDataType GetDataTypeById(int id)
    {
        return GetDataType(UDataManager.GetValueById(id));
    }

    /// 获取数据类型信息
    public static UDataType GetDataType(UDataBase __data)
    {
        // A null record or an empty dataType returns UDataType.未定义.
        UDataType utype = UDataType.未定义;

        if (__data == null)
        {
            return utype;
        }

        string str = __data.dataType;
        if (string.IsNullOrEmpty(str))
        {
            return utype;
        }

        // 优化性能处理
        if (typeCache.ContainsKey(str))
        {
            utype = typeCache[str];
        }
        else
        {
            // Enum.Parse is case-sensitive here and throws on a name that is not a member, so
            // nothing is cached for it.
            utype = (UDataType)Enum.Parse(typeof(UDataType), str);
            typeCache[str] = utype;
        }

        return utype;
    }

    // 判断是不是某个类型
    public static bool IsTypeOf(int __id, UDataType __type)
    {
        return GetDataTypeById(__id) == __type;
    }

    // 判断是不是某个类型
    public static bool IsTypeOf(UDataBase __data, UDataType __type)
    {
        // A null record returns false here, while the id overload compares the 未定义 result and so
        // returns true for __type 未定义 when the lookup yields null.
        if (__data == null)
        {
            return false;
        }

        return GetDataType(__data) == __type;
    }
}
