/*
 * Wraps A* graph scanning. Init hooks the post-scan event and runs a first scan. Every completed
 * scan then raises gridVersion, so other code can tell that the graph was rebuilt. Dispose must
 * run to unhook the handler from the static event.
 */
using System;
using Pathfinding;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;


namespace Zaltanix.IdleMarket.PathFinding
{
    internal class PathFindingSystem
    {
        /// <summary>
        /// Reset to 0 in Init and raised by one per finished scan; the handler is hooked before the
        /// first scan so that scan is counted too.
        /// </summary>
        public int gridVersion { get; private set; }
        private bool pathfindingInvalidated;

        private Vector3 _safePathFrom;
        private Vector3 _safePathTo;
        private GraphUpdateObject guo;
        
        public void Init()
        {
            gridVersion = 0;
            AstarPath.OnPostScan += OnRebuildEnds;
            ResetPathfinding();
        }
        
        private void ResetPathfinding()
        {
            if (guo == null)
            {
                guo = new GraphUpdateObject(new Bounds(new Vector3(0, 0, 0), new Vector3(100, 100, 100)));
            }

            guo.setTag = 0;
            guo.modifyTag = true;
            
            AstarPath.active.Scan();
        }

        public void Dispose()
        {
            AstarPath.OnPostScan -= OnRebuildEnds;
        }

        public void InvalidatePathFinding()
        {
            pathfindingInvalidated = true;
        }

        /// <summary>
        /// Rescans the whole graph on every call and then clears the invalidation flag.
        /// </summary>
        public void Manage()
        {
            AstarPath.active.Scan();
            pathfindingInvalidated = false;
        }

        private void OnRebuildEnds(AstarPath script)
        {
            gridVersion++;
        }
        
    }
}
