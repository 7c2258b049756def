/*
 * A PlayMaker action that moves a float property on a material from startValue to targetValue over
 * duration seconds, writing the value every frame and finishing once the time has run out.
 */
using UnityEngine;


namespace Zaltanix.IdleMarket.Utils
{
    public class AnimateMaterialFloat : CustomPlayMakerActions
    {
        public HutongGames.PlayMaker.FsmMaterial material;
        public HutongGames.PlayMaker.FsmString property;
        public HutongGames.PlayMaker.FsmFloat startValue;
        public HutongGames.PlayMaker.FsmFloat targetValue;
        public HutongGames.PlayMaker.FsmFloat duration;

        private float _timeElapsed;

        public override void OnEnter()
        {
            // The timer is reset on each entry, so re-entering the state restarts the animation
            // from startValue.
            _timeElapsed = 0;
        }

        public override void OnUpdate()
        {
            _timeElapsed += Time.deltaTime;
            // On the last frame t passes 1, and Mathf.Lerp clamps it. For example, with duration 2
            // and 2.03 s elapsed, t is 1.015 and the written value is exactly targetValue.
            var t = _timeElapsed / duration.Value;
            var res = Mathf.Lerp(startValue.Value, targetValue.Value, t);
            material.Value.SetFloat(property.Value, res);

            if (_timeElapsed >= duration.Value)
            { 
                Finish();
            }
        }
    }
}
