/*
 * Timeline track that binds to a Light, accepts LightControlClip clips and mixes them with a
 * LightControlMixerBehaviour playable.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(0.9454092f, 0.9779412f, 0.3883002f)]
[TrackClipType(typeof(LightControlClip))]
[TrackBindingType(typeof(Light))]
public class LightControlTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        // The mixer gets one input port per clip on the track, in clip order.
        return ScriptPlayable<LightControlMixerBehaviour>.Create (graph, inputCount);
    }

    public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
    {
        // Only the base collection runs, so no Light properties are registered for preview restore
        // here.
        base.GatherProperties (director, driver);
    }
}
