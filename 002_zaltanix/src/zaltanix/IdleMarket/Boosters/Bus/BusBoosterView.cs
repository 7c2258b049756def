/*
 * Animates one bus on screen. Arrival moves the bus along inPath with a move effect and then fires
 * the "isDown" trigger. Departure fires "isFly" first, and the out-path movement starts only when
 * AniEvent(false) is invoked. MoveThroughPath stores a single completion callback, which runs from
 * AniEvent(true) on arrival and at the end of the out path on departure. A separate one-shot
 * callback slot serves the parking methods and runs when a FinishReporter reports an animation
 * end.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Utils.Animations;
using Zaltanix.IdleMarket.Utils.Animations.StateMachineBehaviours;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Boosters.Bus
{
    public class BusBoosterView : MonoBehaviour, IAnimationFinishListener
    {
        [Inject] private AudioSystem _audioSystem;

        [SerializeField, DortanorInspectorLabel("移动物体")]
        Transform _movable;

        [SerializeField, DortanorInspectorLabel("动画控制器")]
        Animator _animator;

        /// <summary>
        /// One-shot: OnAnimationFinished runs it once and then clears it.
        /// </summary>
        private Action _onAnimationFinishAction = null;
        public Vector3 VisualPoint => _animator.transform.position;

        [DortanorInspectorLabel("进入路径")] 
        public WalkPathControl inPath;
        [DortanorInspectorLabel("离开路径")] 
        public WalkPathControl outPath;
        [DortanorInspectorLabel("移动时间")] public float moveTime = 8.0f;
        [DortanorInspectorLabel("移动特效")] public GameObject moveEffect;
        private Action moveFinishedEvent;
        /// <summary>
        /// Registers this view as the listener of every FinishReporter on the animator; without
        /// this call OnAnimationFinished is never reached.
        /// </summary>
        public void Initialize()
        {
            foreach (var item in _animator.GetBehaviours<FinishReporter>())
            {
                item.listener = this;
            }
        }

        /// <summary>
        /// Only stores the callback; nothing runs until the next reported animation finish.
        /// </summary>
        public void EnterParking(Action onFinish = null)
        {
            _onAnimationFinishAction = () =>
            {
                OnEnterParkingFinished();
                onFinish?.Invoke();
            };
        }

        public void ExitParking(Action onFinish = null)
        {
            _onAnimationFinishAction = () =>
            {
                OnExitParkingFinished();
                onFinish?.Invoke();
            };
        }

        public void OnAnimationFinished(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Invoked before clearing, so each stored action runs at most once, and a later finish
            // with nothing stored does nothing.
            _onAnimationFinishAction?.Invoke();
            _onAnimationFinishAction = null;
        }

        private void OnEnterParkingFinished()
        {
        }

        private void OnExitParkingFinished()
        {
        }

        public void MoveThroughPath(Action onFinished = null, bool isIn = false)
        {
            if (isIn)
            {
                // The background sound is queued only when the sound category is not muted.
                if (!_audioSystem.IsMute(AudioSystem.ECategory.Sound))
                {
                    _audioSystem.Play("airport_background", AudioSystem.ECategory.Sound, 1F,
                        AudioSystem.EPlayMode.Queue, AudioSystem.EPriority.Important);
                }
            }


            // Overwrites any earlier callback, so only the latest move's completion is reported.
            moveFinishedEvent = onFinished;
            if (isIn == false)
            {
                _animator.SetTrigger("isFly");
            }
            else
            {
                moveEffect.SetActive(true);
                // On arrival the callback is not called here; after the path and "isDown", it
                // waits for AniEvent(true).
                Move(isIn, () =>
                {
                    moveEffect.SetActive(false);
                    _animator.SetTrigger("isDown");
                });
            }
        }

        /// <summary>
        /// 执行移动效果
        /// </summary>
        public void Move(bool isIn, Action completeEv)
        {
            // DOTween moves the object through the chosen path's points over moveTime seconds (8
            // by default), and SetLookAt(0) keeps it facing along the path.
            _movable.DOPath(isIn ? inPath.pointPath : outPath.pointPath, moveTime)
                .SetLookAt(0).OnComplete(() => { completeEv?.Invoke(); });
        }

        public void AniEvent(bool isIn)
        {
            if (isIn)
            {
                // Arrival: reports completion to whoever called MoveThroughPath.
                moveFinishedEvent?.Invoke();
            }
            else
            {
                if (!_audioSystem.IsMute(AudioSystem.ECategory.Sound))
                {
                    _audioSystem.Play("airport_background", AudioSystem.ECategory.Sound, 1F,
                        AudioSystem.EPlayMode.Queue, AudioSystem.EPriority.Important);
                }

                moveEffect.SetActive(true);
                Move(isIn, () =>
                {
                    moveEffect.SetActive(false);
                    moveFinishedEvent?.Invoke();
                    // Resets the moved child after leaving, so a reused pooled view starts from
                    // its parent's origin.
                    _movable.localPosition = Vector3.zero;
                });
            }
        }
    }
}
