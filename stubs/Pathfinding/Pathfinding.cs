// Stand-in for the A* Pathfinding Project (Seeker, Path, ABPath, AstarPath, GraphUpdateObject) (the package is not available here): paths are straight lines, delivered on the seeker's next frame.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);
    public delegate void OnScanDelegate(AstarPath script);

    public enum PathCompleteState { NotCalculated = 0, Error = 1, Complete = 2, Partial = 3 }

    public class Path
    {
        readonly HashSet<object> m_claims = new HashSet<object>();
        public List<Vector3> vectorPath = new List<Vector3>();
        public PathCompleteState CompleteState { get; internal set; }
        public bool error => CompleteState == PathCompleteState.Error;
        public OnPathDelegate callback;
        public void Claim(object o) => m_claims.Add(o);
        public void Release(object o, bool silent = false) => m_claims.Remove(o);
    }

    public class ABPath : Path
    {
        public Vector3 startPoint;
        public Vector3 endPoint;
        public Vector3 originalStartPoint;
        public Vector3 originalEndPoint;
        public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback = null) =>
            new ABPath { startPoint = start, endPoint = end, originalStartPoint = start, originalEndPoint = end, callback = callback };
    }

    public class GraphUpdateObject
    {
        public Bounds bounds;
        public bool modifyTag;
        public int setTag;
        public GraphUpdateObject() { }
        public GraphUpdateObject(Bounds b) { bounds = b; }
    }

    public class Seeker : MonoBehaviour
    {
        public OnPathDelegate pathCallback;
        public OnPathDelegate preProcessPath;
        public OnPathDelegate postProcessPath;
        Path m_pending;
        Path m_last;

        public Path StartPath(Vector3 start, Vector3 end) => StartPath(start, end, null);
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback) => StartPath(ABPath.Construct(start, end, callback));
        public Path StartPath(Path p, OnPathDelegate callback = null)
        {
            if (callback != null) p.callback = callback;
            // No graph is searched: an ABPath always completes as the straight segment from start
            // to end, whatever lies between them.
            if (p is ABPath ab) { p.vectorPath = new List<Vector3> { ab.startPoint, ab.endPoint }; p.CompleteState = PathCompleteState.Complete; }
            else p.CompleteState = p.vectorPath.Count > 0 ? PathCompleteState.Complete : PathCompleteState.Error;
            m_pending = p;
            return p;
        }
        public void CancelCurrentPathRequest(bool pool = true) => m_pending = null;

        void Update()
        {
            var p = m_pending;
            if (p == null) return;
            m_pending = null;
            m_last = p;
            // Both hooks run here on the next frame, while the real Seeker calls preProcessPath
            // inside StartPath, before the path is calculated.
            preProcessPath?.Invoke(p);
            postProcessPath?.Invoke(p);
            if (p.callback != null) p.callback(p);
            else pathCallback?.Invoke(p);
        }
    }
}

// The scene's pathfinding object; when the scene has none, one is made the first time it is asked for.
public class AstarPath : MonoBehaviour
{
    static AstarPath s_active;
    public static event Pathfinding.OnScanDelegate OnPreScan;
    public static event Pathfinding.OnScanDelegate OnPostScan;
    public static event Pathfinding.OnScanDelegate OnLatePostScan;

    public static AstarPath active
    {
        get
        {
            if (s_active == null)
            {
                s_active = FindObjectOfType<AstarPath>();
                // The real AstarPath.active is null when the scene has no AstarPath, but this stub
                // creates one.
                if (s_active == null) s_active = new GameObject("AstarPath").AddComponent<AstarPath>();
            }
            return s_active;
        }
    }
    public bool isScanning { get; private set; }

    void Awake() { if (s_active == null) s_active = this; }
    void OnDestroy() { if (s_active == this) s_active = null; }

    /// <summary>
    /// No graphs are built: scanning only raises the three scan events in order.
    /// </summary>
    public void Scan()
    {
        isScanning = true;
        OnPreScan?.Invoke(this);
        isScanning = false;
        OnPostScan?.Invoke(this);
        OnLatePostScan?.Invoke(this);
    }
}
