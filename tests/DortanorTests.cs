/*
 * Unit tests for the Dortanor helpers: the CSV reader, SerializeData writing and reading, the easy
 * pool, the name-filtered TransformDic, and the follow, move, fade and animator components. The
 * last two tests call Boot.Start first so that GameObjects exist, and advance time with
 * Engine.Run.
 */
using System.Collections.Generic;
using System.Reflection;
using Dortanor.Aid;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DortanorTests
    {
        [Fact]
        public void TheCSVReaderReadsEveryLineAndCell()
        {
            DortanorCSV csv = new DortanorCSV();
            // The input has three CRLF-separated lines, and the last holds a single cell.
            csv.LoadData("id,name,rate\r\n7,coin,1.5\r\n5");

            // Skipping one line passes the header, so the first MoveNextLine lands on
            // "7,coin,1.5".
            csv.SkipLine(1);
            Assert.True(csv.MoveNextLine());
            Assert.Equal(7, csv.GetInt());
            Assert.Equal("coin", csv.GetStr());
            Assert.Equal(1.5f, csv.GetFloat());
            Assert.True(csv.MoveNextLine());
            Assert.Equal(5, csv.GetInt());
            // MoveNextLine returns false once the lines run out.
            Assert.False(csv.MoveNextLine());
        }

        [Fact]
        public void SerializedValuesReadBackUnderTheirKeys()
        {
            SerializeData data = new SerializeData();
            int level = 4;
            string name = "shop";
            List<int> ids = new List<int> { 1, 2 };
            Vector3 at = new Vector3(1, 2, 3);
            // Two paths of 1300 points fill the float list past 4095 entries, so "at" starts beyond it.
            List<Vector3> path = new List<Vector3>(new Vector3[1300]);
            // Write mode stores each value under its key. Read mode then takes them back by the
            // same calls, so "path" and "more" need not be read again.
            data.Write();
            data.DInt("level", ref level);
            data.DString("name", ref name);
            data.DInt("ids", ref ids);
            data.DVector3("path", ref path);
            data.DVector3("more", ref path);
            data.DVector3("at", ref at);

            int level2 = 0;
            string name2 = null;
            List<int> ids2 = null;
            Vector3 at2 = Vector3.zero;
            data.Read();
            data.DInt("level", ref level2);
            data.DString("name", ref name2);
            data.DInt("ids", ref ids2);
            data.DVector3("at", ref at2);
            Assert.Equal((4, "shop", at), (level2, name2, at2));
            Assert.Equal(ids, ids2);
        }

        [Fact]
        public void ThePoolAndTheTransformTableHandBackWhatTheyHold()
        {
            Boot.Start();
            int made = 0;
            // The factory names items from a counter, so the first item made is "item0".
            DortanorEasyPool<GameObject> pool = new DortanorEasyPool<GameObject>(() => new GameObject("item" + made++));
            GameObject first = pool.ShowItem();
            pool.HideItem(first);
            // A hidden item is handed out again before a new one is made, so the next ShowItem
            // builds "item1".
            Assert.Same(first, pool.ShowItem());
            Assert.Equal("item1", pool.ShowItem().name);

            Transform root = new GameObject("Panel").transform;
            new GameObject("btnOk").transform.SetParent(root);
            new GameObject("label").transform.SetParent(root);
            new GameObject("btnCancel").transform.SetParent(root.GetChild(1));
            // Only names starting with "btn" are kept, including btnCancel nested under label. The
            // root is stored under TransformDic.ROOT_NAME, and "label" is left out.
            TransformDic buttons = new TransformDic(t => t.name.StartsWith("btn"), root);
            Assert.Same(root, buttons.GetTrans(TransformDic.ROOT_NAME));
            Assert.NotNull(buttons.GetObj("btnCancel"));
            Assert.Null(buttons.GetTrans("label"));
        }

        [Fact]
        public void TheComponentsFollowMoveFadeAndPlay()
        {
            Boot.Start();
            Transform target = new GameObject("Target").transform;
            DortanorFollow follow = new GameObject("Follower").AddComponent<DortanorFollow>();
            follow.isPosY = false;
            follow.target = target;
            follow.transform.position = new Vector3(0, 5, 0);
            DortanorMonoMove mover = target.gameObject.AddComponent<DortanorMonoMove>();
            mover.moveSpeed = new Vector3(2, 0, 0);
            mover.moveSpace = Space.World;
            List<string> fades = new List<string>();
            DortanorCameraFade.Instance.FadeInOut(0.5f, () => fades.Add("in"), () => fades.Add("out"));

            // Each run is 12 steps of 0.05 s. The fade's "in" callback comes within the first 0.6
            // s and "out" within the second, after which the fade component is disabled.
            Engine.Run(0.6f, 0.05f);
            Assert.Equal(new[] { "in" }, fades);
            Engine.Run(0.6f, 0.05f);
            Assert.Equal(new[] { "in", "out" }, fades);
            Assert.False(DortanorCameraFade.Instance.enabled);
            // 2 units/s over 1.2 s gives 2.4, and the range allows for step timing.
            Assert.InRange(target.position.x, 2.3f, 2.5f);
            // With isPosY false the follower keeps its own y of 5 and follows only the target's x.
            Assert.Equal(5, follow.transform.position.y);
            Assert.InRange(follow.transform.position.x, 2.2f, 2.5f);

            Animator animator = target.gameObject.AddComponent<Animator>();
            animator.AddState("Idle");
            animator.AddState("Open");
            DortanorAnimator play = target.gameObject.AddComponent<DortanorAnimator>();
            play.anim = "Open";
            // PlayAnim is not public, so it is called through reflection.
            typeof(DortanorAnimator).GetMethod("PlayAnim", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(play, null);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Open"));
        }
    }
}
