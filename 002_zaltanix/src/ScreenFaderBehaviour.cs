using UnityEngine;
using UnityEngine.Playables;
using System;

[Serializable]
public class ScreenFaderBehaviour : PlayableBehaviour
{
    /// <summary>
    /// Per-clip fade colour, black unless set in the clip.
    /// </summary>
    public Color color = Color.black;
}
