/*
 * PlayMaker action that plays one sound through the AudioSystem held by the owner's
 * TutorialController and then finishes. Name and pitch come from FSM variables; category, play
 * mode and priority are fixed on the action.
 */
using UnityEngine;

using HutongGames.PlayMaker;
using Zaltanix.Core.Game.Audio;

namespace zaltanix.tutorial.actions
{
    [HutongGames.PlayMaker.ActionCategory("Tutorial")]
    [HutongGames.PlayMaker.Tooltip("Plays the given sound")]
    public class PlaySound : FsmStateAction
    {
        [HutongGames.PlayMaker.Tooltip("Name of the sound to play")]
        public FsmString soundName;
        [HutongGames.PlayMaker.Tooltip("Sound category")]
        public AudioSystem.ECategory category;
        [HutongGames.PlayMaker.Tooltip("Sound pitch")]
        public FsmFloat pitch;
        [HutongGames.PlayMaker.Tooltip("Sound play mode")]
        public AudioSystem.EPlayMode playMode;
        [HutongGames.PlayMaker.Tooltip("Sound priority")]
        public AudioSystem.EPriority priority;

        /// <summary>
        /// Only the enum fields get defaults; soundName and pitch are left unchanged.
        /// </summary>
        public override void Reset()
        {
            category = AudioSystem.ECategory.None;
            playMode = AudioSystem.EPlayMode.OneShot;
            priority = AudioSystem.EPriority.Low;
        }

        public override void OnEnter()
        {
            // Finish is called right after Play returns, so the state does not wait for the sound
            // to end.
            Owner.GetComponent<TutorialController>().audioSystem.Play(soundName.Value, category, pitch.Value, playMode, priority);
            Finish();
        }
    }
}
