using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zaltanix.UnitWalk;
using Zenject;

namespace Game.Tests
{
    public class MarketFlowWalkTests : IUnitWalkEvents
    {
        private int _segments, _paths;
        private System.Action _onPath;

        public void OnPathCompleted() { _paths++; _onPath?.Invoke(); }
        public void OnSegmentCompleted(Vector3 newDirection) { _segments++; }

        [Fact]
        public void AWalkerFollowsItsSegmentsOnTheFrameClockJumpsTheTransferAndArrives()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            UnitWalkSystem walks = Object.FindObjectOfType<SceneContext>().Container.Resolve<UnitWalkSystem>();
            GameObject walker = new GameObject("Walker");
            UnitWalkController walk = walker.AddComponent<UnitWalkController>();
            walk.speedForPath = 2;
            walk.Initialize(walks, walker.transform, this);

            // 4 m in 2 s, 3 m in 1.5 s, then a transfer of more than 50 m along z.
            walk.MoveWithPath(new List<Vector3> { Vector3.zero, new Vector3(4, 0, 0), new Vector3(4, 0, 3), new Vector3(4, 0, 80) });
            // The start turns the walker to its first segment's direction.
            Assert.Equal(1, _segments);
            game.Wait(1f);
            Assert.InRange(walker.transform.position.x, 1.5f, 2.5f);
            game.Wait(2f);
            Assert.Equal(2, _segments);
            Assert.InRange(walker.transform.position.z, 1f, 2.5f);
            game.Wait(1f);
            Assert.Equal(new Vector3(4, 0, 80), walker.transform.position);
            Assert.Equal(1, _paths);

            // A walk started from the arrival moves on, and the frame goes on without an error.
            int errors = 0;
            Application.LogCallback count = (text, stack, type) => errors += type == LogType.Exception ? 1 : 0;
            Application.logMessageReceived += count;
            walk.MoveWithPath(new List<Vector3> { Vector3.zero, Vector3.right });
            _onPath = () => { _onPath = null; walk.MoveWithPath(new List<Vector3> { Vector3.right, new Vector3(3, 0, 0) }); };
            game.Wait(2f);
            Application.logMessageReceived -= count;
            Assert.Equal(0, errors);
            Assert.Equal(new Vector3(3, 0, 0), walker.transform.position);
            Assert.Equal(3, _paths);

            // A prebuilt path given during a walk replaces that walk, and arrives once.
            walk.MoveWithPath(new List<Vector3> { new Vector3(3, 0, 0), new Vector3(13, 0, 0) });
            game.Wait(1f);
            walk.MoveWithPath(new List<Vector3> { Vector3.zero, new Vector3(0, 0, 2) });
            game.Wait(2.5f);
            Assert.Equal(new Vector3(0, 0, 2), walker.transform.position);
            Assert.Equal(4, _paths);
        }
    }
}
