/*
 * Looks up sprites by name. Setup copies the serialized name/sprite list into a dictionary, and
 * GetSprite reads only that dictionary. A sprite added with AddSprite after Setup is therefore not
 * found until Setup runs again. CopyData and CheckNull are editor context-menu helpers: CopyData
 * fills the list from a second list, and CheckNull logs entries that lack a sprite or a name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Atlas : MonoBehaviour
{
    [UnityEngine.SerializeField]
    private List<SpriteData> spritesData = new List<SpriteData>();
    
    public Dictionary<string,Sprite> atlasDict = new Dictionary<string, Sprite>();
    
    public void Setup()
    {
        foreach (var spriteData in spritesData)
        {
            // The first entry for a name wins, and later entries with the same name are skipped.
            if (!atlasDict.ContainsKey(spriteData.name))
            {
                atlasDict.Add(spriteData.name,spriteData.sprite);
            }
        }
    }

    public void AddSprite(string name, Sprite sprite)
    {
        if (spritesData == null)
        {
            return;
        }

        SpriteData spriteData = new SpriteData();
        spriteData.name = name;
        spriteData.sprite = sprite;
        if (!spritesData.Contains(spriteData))
        {
            spritesData.Add(spriteData);
        }
    }

    public Sprite GetSprite(string name)
    {
        Sprite sprite = null;
        // When the name is absent, TryGetValue leaves sprite at null, so callers get null.
        atlasDict.TryGetValue(name, out sprite);
        return sprite;
    }

    // 临时数据
    [Header("临时数据")]
    [SerializeField]
    public List<MySpriteData> myspritesData = new List<MySpriteData>();

    [ContextMenu("复制数据")]
    public void CopyData()
    {
        for (int i = 0; i < myspritesData.Count; i++)
        {
            SpriteData spriteData = new SpriteData();
            spriteData.name = myspritesData[i].name;
            spriteData.sprite = myspritesData[i].sprite;
            // Entries are appended without any duplicate check, so running this twice doubles
            // them.
            spritesData.Add(spriteData);
        }
    }

    [ContextMenu("判断空节点")]
    public void CheckNull()
    {
        bool flag = false;
        for (int i = 0; i < spritesData.Count; i++)
        {
            if (spritesData[i].sprite == null || string.IsNullOrEmpty(spritesData[i].name))
            {
                // Logs the list index of each entry that has no sprite or no name.
                DortanorLog.Log("节点为空",i);
                flag = true;
            }
        }

        if (!flag)
        {
            DortanorLog.Log("没有空节点");
        }
    }
}
