using UnityEngine;

/// <summary>
/// A sprite of an Atlas under its name.
/// </summary>
[System.Serializable]
public class SpriteData
{
    public string name;
    public Sprite sprite;
}
