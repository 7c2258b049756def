/*
 * Each frame, for a bound NavMeshAgent, sends the destination of each clip that is more than half
 * weighted, once per clip.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Playables;

public class NavMeshAgentControlMixerBehaviour : PlayableBehaviour
{
    public override void ProcessFrame (Playable playable, FrameData info, object playerData)
    {
        var agent = playerData as NavMeshAgent;

        if (agent == null)
            return;

        int inputCount = playable.GetInputCount ();

        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight (i);
            ScriptPlayable<NavMeshAgentControlBehaviour> inputPlayable = (ScriptPlayable<NavMeshAgentControlBehaviour>) playable.GetInput(i);
            NavMeshAgentControlBehaviour input = inputPlayable.GetBehaviour ();

            // A weight above 0.5 means that clip is playing; destinationSet stops repeated
            // SetDestination calls, and clips without a destination or an agent off the NavMesh
            // are skipped until a later frame.
            if (inputWeight > 0.5f && !input.destinationSet && input.destination != null && agent.isOnNavMesh)
            {
                agent.SetDestination (input.destination.position);
                input.destinationSet = true;
            }
        }
    }
}
