/*
 * Stores values under a string key, using PlayerPrefs for ints, floats, strings and other value
 * types, and binary files in the persistent data folder for other objects. For those objects,
 * SaveData writes the file and also stores the type name under the same key. ReadData checks that
 * key first, so a key that was never saved returns a default instead of touching the disk. Item
 * counts and levels are int entries with prefixed keys.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;
using System;

/**
 * 存储类
 */
public class UStoreUtils
{
    /// <summary>
    /// Cached Type objects that SaveData and ReadData compare against to choose the PlayerPrefs
    /// setter or getter.
    /// </summary>
    static Type type_int = typeof(int);
    static Type type_float = typeof(float);
    static Type type_string = typeof(string);


    /**
     * @note   保存数据的序列化方法
     * @param  saveName 待保存的信息的键值
     * @param  obj 待保存的对象
     */
    static void SaveDataS(string saveName, System.Object obj)
    {
        // FileMode.Create replaces any earlier file for the same key. The file is named
        // persistentDataPath/saveName.bin.
        using (Stream stream = new FileStream(Application.persistentDataPath + "/" + saveName + ".bin", FileMode.Create, FileAccess.Write, FileShare.None))
        {
            BinaryFormatter sfBinaryFormatter = new BinaryFormatter();
            sfBinaryFormatter.Serialize(stream, obj);
            stream.Close();
        }
    }

    /**
     * @note   读取数据的序列化方法
     * @param  readName 待读取的信息的键值
     */
    static T ReadDataS<T>(string readName)
    {
        // FileMode.Open requires the file written by SaveDataS; ReadData only reaches here when
        // the key exists.
        using (Stream stream = new FileStream(Application.persistentDataPath + "/" + readName + ".bin", FileMode.Open, FileAccess.Read, FileShare.Read))
        {

            BinaryFormatter sfBinaryFormatter = new BinaryFormatter();

            T result = (T)sfBinaryFormatter.Deserialize(stream);
            stream.Close();

            return result;
        }
    }

    /**
     * @note   保存数据
     * @param  saveName 待保存的信息的键值
     * @param  saveObj 待保存的对象
     */
    public static void SaveData(string saveName, System.Object saveObj)
    {
        Type type = saveObj.GetType();
        if (type.IsValueType || type.Equals(type_string))
        {
            if (type.Equals(type_int))
            {
                PlayerPrefs.SetInt(saveName, (int)saveObj);
            }
            else if (type.Equals(type_float))
            {
                PlayerPrefs.SetFloat(saveName, (float)saveObj);
            }
            else
            {
                // IConvertible values such as double or an enum are stored as their ToString text,
                // and an enum is stored by its name. Other structs are stored as JSON.
                PlayerPrefs.SetString(saveName, saveObj is IConvertible ? saveObj.ToString() : JsonUtility.ToJson(saveObj));
            }
        }
        else
        {
            SaveDataS(saveName, saveObj);
            // Records the key so ReadData's HasKey check finds it; the stored type name itself is
            // not read back.
            PlayerPrefs.SetString(saveName, saveObj.GetType().Name);
        }
    }

    /**
     * @note   读取数据
     * @param  readName 待读取的信息的键值
     */
    public static T ReadData<T>(string readName)
    {
        Type type = typeof(T);
        if (PlayerPrefs.HasKey(readName))
        {
            System.Object result = null;
            if (type.IsValueType || type.Equals(type_string))
            {
                if (type.Equals(type_int))
                {
                    result = PlayerPrefs.GetInt(readName);
                }
                else if (type.Equals(type_float))
                {
                    result = PlayerPrefs.GetFloat(readName);
                }
                else
                {
                    result = type.IsEnum ? Enum.Parse(type, PlayerPrefs.GetString(readName)) : typeof(IConvertible).IsAssignableFrom(type) ? PlayerPrefs.GetString(readName) : JsonUtility.FromJson<T>(PlayerPrefs.GetString(readName));
                }
            }
            else
            {
                result = ReadDataS<T>(readName);
            }

            return (T)Convert.ChangeType(result, typeof(T));
        }
        else
        {
            // A missing string key yields "" because Activator cannot construct a string.
            if (type.Equals(type_string))
            {
                return (T)(System.Object)string.Empty;
            }
            return Activator.CreateInstance<T>();
        }
    }

    #region ItemCount

    public static void SetItemCount(int itemId, int count)
    {
        UPlayerUtils.Save("count_" + itemId, count);
    }

    public static void AddItemCount(int itemId, int addNum)
    {
        // Reads the current count and then writes the sum; a count of 3 plus 2 stores 5.
        UPlayerUtils.Save("count_" + itemId, GetItemCount(itemId) + addNum);

    }

    public static int GetItemCount(int itemId)
    {
        // Passes 0 as the fallback for an item that was never set.
        return UPlayerUtils.GetInt("count_" + itemId, 0);
    }

    #endregion

    #region ItemLevel

    public static void SetItemLevel(int itemId, int level)
    {
        UPlayerUtils.Save("level_" + itemId, level);
    }

    public static void AddItemLevel(int itemId, int addLevel)
    {
        UPlayerUtils.Save("level_" + itemId, GetItemLevel(itemId) + addLevel);
    }

    public static int GetItemLevel(int itemId)
    {
        return UPlayerUtils.GetInt("level_" + itemId, 0);
    }



    #endregion

}
