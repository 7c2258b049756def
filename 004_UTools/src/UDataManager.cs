/*
 * Loads every TextAsset under the Resources folder "CFG" when the type is first used. Each asset's
 * name is matched to a loaded type of the same simple name, the asset is parsed into UDataBase
 * objects, and the list is stored under that name. Lookups can search every list by id, or pick a
 * list by type name. GetValueById<T> also falls back to a list whose element type derives from T
 * and caches that choice. Find filters a list through each item's CheckProperty.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.Linq;

/// <summary>
/// 数据管理器
/// </summary>
public class UDataManager : Singleton<UDataManager>
{
    /// <summary>
    /// ParseConfig skips any assembly whose simple name exactly matches an entry here, so it never
    /// searches these assemblies for config types.
    /// </summary>
    static string[] ignoreAssemblyList = new string[] { "UnityScript.Lang", "Boo.Lang.Parser", "Boo.Lang", "Boo.Lang.Compiler", "SyntaxTree.VisualStudio.Unity.Messaging", 
        "UnityEditor.iOS.Extensions.Xcode", "Unity.IvyParser", "System.Xml.Linq", "ICSharpCode.NRefactory", "UnityScript", "Unity.DataContract", "Unity.SerializationLogic", "Mono.Cecil", 
        "SyntaxTree.VisualStudio.Unity.Bridge", "UnityEditor.OSXStandalone.Extensions","UnityEditor.WindowsStandalone.Extensions", "UnityEditor.LinuxStandalone.Extensions", "UnityEditor.WebGL.Extensions", 
        "UnityEditor.Metro.Extensions", "UnityEditor.WP8.Extensions", "UnityEditor.iOS.Extensions", "UnityEditor.Android.Extensions", "UnityEditor.Graphs", "XMLParser", "UToolsEditor", "SoundConfig", "DortanorEditor",
        "Dortanor","UnityEditor.Networking","UnityEngine.Networking","UnityEditor.UI","UnityEngine.UI","UnityEditor.Advertisements","Unity.PackageManager","Mono.Security","System.Xml","System.Configuration","System","System.Core",
        "I18N.CJK","I18N","Unity.Locator","UnityEditor","UnityEngine","mscorlib" };

    /// <summary>
    /// Keyed by config asset name, which equals the Name of the type it was parsed into.
    /// </summary>
    static Dictionary<string, List<UDataBase>> Datas = new Dictionary<string, List<UDataBase>>();

    /// <summary>
    /// 默认类型缓存
    /// </summary>
    static Dictionary<Type, string> Types_Cache = new Dictionary<Type, string>();

    /// <summary>
    /// Runs before the first access to any static member, so Datas is already filled when a lookup
    /// runs.
    /// </summary>
    static UDataManager()
    {
        Initialize();
    }

    /// <summary>
    /// Scans lists in dictionary enumeration order and returns the first item with the id. If two
    /// configs share an id, the list enumerated first wins. Returns null if no item has the id.
    /// </summary>
    public static UDataBase GetValueById(int __id)
    {
        UDataBase target = null;
        var enumerator = Datas.Keys.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var list = Datas[enumerator.Current];
            if (list == null || list.Count == 0)
            {
                continue;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    target = list[i];
                    if (target.id == __id)
                    {
                        return target;
                    }
                }
            }
        }
        return null;
    }

    public static T GetValueById<T>(int __id) where T : UDataBase, new()
    {
        var typeName = typeof(T).Name;
        var list = Datas.ContainsKey(typeName) ? Datas[typeName] : null;
        if (list == null)
        {
            // Types_Cache maps T to the key found by an earlier base-class search, which avoids
            // repeating the scan.
            if (Types_Cache.ContainsKey(typeof(T)))
            {
                list = Datas[Types_Cache[typeof(T)]];
            }
            // 如果类型没有匹配到,就根据它的基类来尝试获取其数据列表
            if (list == null)
            {
                var enumerator = Datas.Keys.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var l = Datas[enumerator.Current];
                    if (l == null || l.Count == 0)
                    {
                        continue;
                    }
                    else if (l[0].GetType().IsSubclassOf(typeof(T)))
                    {
                        list = Datas[enumerator.Current];
                        Types_Cache[typeof(T)] = enumerator.Current;
                        break;
                    }
                }
            }
        }
        if (list == null)
            return null;

        UDataBase target = null;

        for (int i = 0; i < list.Count; i++)
        {
            target = list[i];
            if (target.id == __id)
            {
                return (T)target;
            }
        }
        return null;
    }

    /// <summary>
    /// An empty field name returns every item in the list named after T. Unlike GetValueById, there
    /// is no base-class fallback, so an unknown name gives an empty list.
    /// </summary>
    public static List<T> Find<T>(string __fieldName = "", string __value = "") where T : UDataBase, new()
    {
        var typeName = typeof(T).Name;

        var results = new List<T>();

        var list = Datas.ContainsKey(typeName) ? Datas[typeName] : null;

        if (list == null)
            return results;

        if (string.IsNullOrEmpty(__fieldName))
        {
            list.ForEach((item) =>
            {
                results.Add(item as T);
            });
            return results;
        }

        UDataBase target = null;

        for (int i = 0; i < list.Count; i++)
        {
            target = list[i];
            if (target == null)
            {
                continue;
            }
            if (target.CheckProperty(__fieldName, __value))
            {
                results.Add(target as T);
            }
        }

        return results;
    }


    /// <summary>
    /// Searches assemblies in load order and stops at the first type whose simple name equals the
    /// asset name. If no type matches, Datas is left unchanged for this asset.
    /// </summary>
    private static void ParseConfig(TextAsset cfg)
    {
        var assemblies = AppDomain.CurrentDomain.GetAssemblies();

        Type[] types = null;

        List<object> result = null;

        var assemblyInfo = "";

        for (int i = 0; i < assemblies.Length; i++)
        {
            assemblyInfo += assemblies[i].GetName().Name + "\n";
            if (ignoreAssemblyList.Contains(assemblies[i].GetName().Name))
            {
                continue;
            }
            types = assemblies[i].GetTypes();
            for (int j = 0; j < types.Length; j++)
            {
                if (types[j].Name == cfg.name)
                {

                    result = new UDataParser().Init(types[j], cfg).Data;

                    var list = new List<UDataBase>();
                    for (int k = 0; k < result.Count; k++)
                    {
                        // The as cast stores null for any parsed object that is not a UDataBase.
                        // Find skips such null entries.
                        list.Add(result[k] as UDataBase);
                    }
                    // Replaces any earlier list stored under the same name.
                    Datas[cfg.name] = list as List<UDataBase>;

                    return;
                }
            }
        }
    }



    static bool HasIntialized = false;

    /// <summary>
    /// After the first call, later calls only log an error, so configs are loaded once per domain.
    /// </summary>
    internal static void Initialize()
    {
        if (HasIntialized)
        {
            Debug.LogError("已经初始化过数据了");
            return;
        }
        else
        {
            HasIntialized = true;
        }


        var cfgs = Resources.LoadAll<TextAsset>("CFG");


        for (int i = 0; i < cfgs.Length; i++)
        {

            if (cfgs[i].name == "UDatapayConfig")
            {
                continue;
            }

            // Each asset is parsed in its own try block, so one bad config is logged with its name
            // and stack trace while the others still load.
            try
            {

                ParseConfig(cfgs[i]);
            }
            catch (Exception __error)
            {
                Debug.LogError("解析配置文件 " + cfgs[i].name + "出错 => " + __error.Message);
                Debug.LogError("解析配置文件 " + cfgs[i].name + "出错 => " + __error.StackTrace);
            }

        }
    }
}
