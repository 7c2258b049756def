/*
 * Timeline clip that resolves its exposed destination reference into the copied behaviour of each
 * playable it creates, and does not support blending.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.AI;

[Serializable]
public class NavMeshAgentControlClip: PlayableAsset, ITimelineClipAsset
{
    [HideInInspector]
    public NavMeshAgentControlBehaviour template = new NavMeshAgentControlBehaviour ();
    public ExposedReference<Transform> destination;

    public ClipCaps clipCaps
    {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<NavMeshAgentControlBehaviour>.Create (graph, template);
        NavMeshAgentControlBehaviour clone = playable.GetBehaviour ();
        // The exposed reference is resolved against the graph's resolver, the director whose
        // bindings hold the actual scene Transform; an unset reference leaves destination null.
        clone.destination = destination.Resolve(graph.GetResolver());
        return playable;
    }
}
