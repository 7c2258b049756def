/*
 * Holds per-clip light settings (color, intensity, bounce intensity, range) with neutral defaults.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class LightControlBehaviour : PlayableBehaviour
{
    public Color color = Color.white;
    public float intensity = 1.0f;
    public float bounceIntensity = 1.0f;
    public float range = 10f;
}
