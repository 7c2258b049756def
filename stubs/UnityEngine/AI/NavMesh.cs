// Stand-in for UnityEngine.AI's NavMesh and NavMeshAgent (engine not available here): the whole world is walkable; agents walk straight to their destination.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_corners = new Vector3[0];
        public Vector3[] corners => (Vector3[])m_corners.Clone();
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition) };
            return false;
        }
    }

    public sealed class NavMeshAgent : Behaviour, ITicked
    {
        Vector3 m_destination;
        bool m_hasPath;

        public NavMeshAgent() { Ticker.Add(this); }

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public bool isOnNavMesh => isActiveAndEnabled;
        public Vector3 destination { get => m_destination; set => SetDestination(value); }
        public Vector3 velocity { get; set; }

        public bool SetDestination(Vector3 target) { m_destination = target; m_hasPath = true; return true; }
        public void Move(Vector3 offset) => transform.position += offset;
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path);

        void ITicked.Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (!m_hasPath || isStopped) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position, to = m_destination - pos;
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1e-4f)) { velocity = Vector3.zero; return; }
            float step = Mathf.Min(dist - stoppingDistance, speed * deltaTime);
            Vector3 dir = to / dist;
            velocity = dir * speed;
            if (updatePosition) transform.position = pos + dir * step;
            if (updateRotation && new Vector3(dir.x, 0f, dir.z).sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
        }
    }
}
