/*
 * Per-clip data: the target Transform and a flag, cleared on creation, so each playable sends its
 * destination once.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class NavMeshAgentControlBehaviour : PlayableBehaviour
{
    public Transform destination;
    public bool destinationSet;

    public override void OnPlayableCreate (Playable playable)
    {
        destinationSet = false;
    }
}
