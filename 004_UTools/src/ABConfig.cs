/*
 * Reads and writes a key=value text config. ParseConfig keeps pathType and version from the last
 * lines naming them and ignores other keys. SaveConfig writes both back in the same format, so a
 * saved file parses back to the same values.
 */
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 资源版本配置 (Resources/AssetBundle/config): one "key=value" a line, pathType and version.
/// </summary>
public class ABConfig
{
    public ABPath pathType = ABPath.线上;
    public string version = "1";

    public void ParseConfig(string text)
    {
        foreach (string line in text.Split('\n'))
        {
            string[] pair = line.Trim().Split('=');
            // A line with no '=' or more than one is skipped, as "a=b=c" is.
            if (pair.Length != 2) continue;
            string value = pair[1].Trim();
            switch (pair[0].Trim())
            {
                case "pathType":
                    // Enum.Parse throws on a name that is not an ABPath member.
                    pathType = (ABPath)System.Enum.Parse(typeof(ABPath), value);
                    break;
                case "version":
                    version = value;
                    break;
            }
        }
    }

    /// <summary>
    /// Writes this config where Resources.Load finds it ("AssetBundle/config.txt").
    /// </summary>
    public void SaveConfig()
    {
        string path = Application.dataPath + "/Resources/AssetBundle/config.txt";
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "pathType=" + pathType + "\nversion=" + version + "\n", Encoding.UTF8);
    }
}
