// Stand-in for UnityEngine.AI's NavMesh and NavMeshAgent (engine not available here): the whole world is walkable; agents walk straight to their destination.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
    }

    public sealed class NavMeshAgent : Behaviour, ITicked
    {
        Vector3 m_destination;
        bool m_hasPath;

        public NavMeshAgent() { Ticker.Add(this); }

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public bool isOnNavMesh => isActiveAndEnabled;
        public Vector3 destination { get => m_destination; set => SetDestination(value); }
        public Vector3 velocity { get; set; }

        /// <summary>
        /// Returns true for any target; Unity's agent returns false when it is off the NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 target) { m_destination = target; m_hasPath = true; return true; }

        void ITicked.Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (!m_hasPath || isStopped) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position, to = m_destination - pos;
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1e-4f)) { velocity = Vector3.zero; return; }
            float step = Mathf.Min(dist - stoppingDistance, speed * deltaTime);
            Vector3 dir = to / dist;
            // Full speed from the first step; Unity's agent accelerates up to speed.
            velocity = dir * speed;
            if (updatePosition) transform.position = pos + dir * step;
            if (updateRotation && new Vector3(dir.x, 0f, dir.z).sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
        }
    }
}
