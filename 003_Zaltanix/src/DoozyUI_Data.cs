using System.Collections.Generic;
using UnityEngine;
using DoozyUI;

/// <summary>DoozyUI_Data is a helper class that hold information about elements and buttons.</summary>
[CreateAssetMenu(fileName = "DoozyUI_Data", menuName = "DoozyUI/Data", order = 1)]
public class DoozyUI_Data : ScriptableObject
{
    /// <summary>
    /// Names and sounds are separate lists, and nothing here ties their lengths or order together.
    /// </summary>
    public List<UIElement.ElementName> elementNames;
    public List<UIAnimator.SoundDetails> elementSounds;

    public List<UIButton.ButtonName> buttonNames;
    public List<UIButton.ButtonSound> buttonSounds;
}
