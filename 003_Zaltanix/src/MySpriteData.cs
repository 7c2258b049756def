using UnityEngine;

/// <summary>
/// A sprite under its name, as the Atlas keeps its temporary data before CopyData.
/// </summary>
[System.Serializable]
public class MySpriteData
{
    public string name;
    public Sprite sprite;
}
