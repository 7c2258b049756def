/*
 * Restarts the game in three cases: after a sync error, after the app stays paused or unfocused
 * longer than the kernel's maxMinimizedDuration, or, on iOS and Android builds only, after no
 * touch for longer than maxInactivityDuration. Every restart goes through a method that sets the
 * two check flags and starts one of the two TaskManager lists. Update tracks the last touch time
 * every frame. The pause and focus handlers store server time when the game leaves and compare it
 * when the game returns. Sync-error and video events arrive only after SubscribeToEvents has been
 * called.
 */
using UnityEngine;
using System;
using zaltanix.corebase.user;
using zaltanix.corebase;
using DG.Tweening;
using Zaltanix.Messaging;
using Zaltanix.Core.Game.Events;
using zaltanix.coreserver.controllers;
using Zaltanix.Kernel;
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel
{
    public class RestartManager : MonoBehaviour
    {
        /// <summary>
        /// Starts as true, so restarts for inactivity stay off until something sets the flag to
        /// false, such as TaskEnableInactivityCheck.
        /// </summary>
        private bool _isInactivityCheckDisabled = true;

        /// <summary>
        /// restartTasks runs for sync errors and for pause or focus timeouts. inactivityTasks runs
        /// only for the inactivity timeout.
        /// </summary>
        public TaskManager restartTasks;
        public TaskManager inactivityTasks;

        [Inject] private IMessageBusGlobalSubscriber _messageBus;
        [Inject] private KernelSettings _kernelSettings;
        [Inject] private ServerTimeController _serverTime;
        [Inject(Id="localplayer")] private UserModel _user;

        /// <summary>
        /// _pauseStartedTime is set when focus is lost and _pauseTime when the application pauses.
        /// Both hold server time, and default(DateTime) means nothing has been recorded yet.
        /// </summary>
        private DateTime _pauseStartedTime;
        private DateTime _pauseTime;
        /// <summary>
        /// Time.time of the last touch press or release. It is also reset when the inactivity check
        /// is toggled or the app resumes.
        /// </summary>
        private float _lastTouchTime;
        private bool _isVideoBeingPlayed;
        private bool _videoHasFocus;

        public bool HasFocus
        {
            get;
            private set;
        }

        public bool isMinimizedCheckDisabled
        {
            get;
            set;
        }

        public bool isInactivityCheckDisabled
        {
            get
            {
                return _isInactivityCheckDisabled;
            }
            set
            {
                // Resetting _lastTouchTime on every change means a re-enabled check counts idle
                // time from now, not from the last touch before it was disabled.
                _isInactivityCheckDisabled = value;
                _lastTouchTime = Time.time;
            }
        }

        public bool IsSubscribedToEvents
        {
            get;
            private set;
        }

        public void SubscribeToEvents()
        {
            // Unsubscribing first keeps a repeated call from registering each handler twice.
            if (IsSubscribedToEvents)
            {
                UnSubscribeToEvents ();
            }
            _messageBus.SubscribeToGlobalBus<SyncErrorEvent> (OnSyncError);
            _messageBus.Subscribe<VideoPlaybackStartedEvent> (OnVideoPlaybackStarted);
            _messageBus.Subscribe<VideoPlaybackFinishedEvent> (OnVideoPlaybackFinished);
            IsSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (IsSubscribedToEvents)
            {
                _messageBus.UnSubscribeFromGlobalBus<SyncErrorEvent> (OnSyncError);
                _messageBus.UnSubscribe<VideoPlaybackStartedEvent> (OnVideoPlaybackStarted);
                _messageBus.UnSubscribe<VideoPlaybackFinishedEvent> (OnVideoPlaybackFinished);
                IsSubscribedToEvents = false;
            }
        }

        protected virtual void OnSyncError(IMessageBusEvent busEvent)
        {
            DortanorLog.Error ("RESTART=====Sync Error event received");
            Restart ();
        }

        private void OnVideoPlaybackStarted(IMessageBusEvent eventData)
        {
            DortanorLog.Log ("#Kernel# Detected video has started playback.");
            _isVideoBeingPlayed = true;
        }

        private void OnVideoPlaybackFinished(IMessageBusEvent eventData)
        {
            DortanorLog.Log ("#Kernel# Detected video has finished playback.");
            _isVideoBeingPlayed = false;
        }

        public void Restart()
        {
            DortanorLog.Log ("resstart game");
            // Re-enables the minimized check and disables the inactivity check before the restart
            // tasks start, so the idle timer cannot trigger a second restart while those tasks
            // run.
            isMinimizedCheckDisabled = false;
            isInactivityCheckDisabled = true;
            restartTasks.StartTasks ();
        }

        public void RestartByMinimizedTimeout()
        {
            DortanorLog.Log ("#Kernel# Restarting due to minimized timeout.");
            isMinimizedCheckDisabled = false;
            isInactivityCheckDisabled = true;
            restartTasks.StartTasks ();
        }

        public void RestartByInactivityTimeout()
        {
            DortanorLog.Log ("#Kernel# Restarting due to inactivity timeout.");
            isInactivityCheckDisabled = true;
            inactivityTasks.StartTasks ();
        }

        void Update()
        {
            // ProcessDeviceInput is compiled only for iOS and Android. On other builds this call
            // is removed and Update does nothing.
            ProcessDeviceInput ();
        }

        /// <summary>
        /// Editor debug keys: Shift+R restarts, and Ctrl+Shift+R switches between the lost-focus
        /// and gained-focus handlers.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        private void ProcessEditorInput() 
        {
            bool ctrl = Input.GetKey (KeyCode.LeftControl);
            if (false == Input.GetKey (KeyCode.LeftShift)) 
            {
                return;
            }
            if (ctrl) 
            {
                if (Input.GetKeyDown(KeyCode.R))
                {
                    if (HasFocus)
                    {
                        OnGameLosesFocus ();
                    }
                    else
                    {
                        OnGameGainsFocus ();
                    }
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.R))
                {
                    Restart ();
                }
            }
        }

        [System.Diagnostics.Conditional("UNITY_IOS")]
        [System.Diagnostics.Conditional("UNITY_ANDROID")]
        private void ProcessDeviceInput()
        {
            // Nothing is tracked until the user model and kernel settings have been injected.
            if (_user != null && _kernelSettings != null)
            {
                if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonUp (0))
                {
                    _lastTouchTime = Time.time;
                }
                // Example: with maxInactivityDuration at 120, a last touch at 30 and Time.time now
                // at 151 gives 121 seconds. That restarts the game if no tutorial is running and
                // no finger is down.
                float timeSinceLastTouch = Time.time - _lastTouchTime;
                // While the check is disabled, the touch time moves forward every frame, so
                // enabling the check later starts from zero idle time.
                if (isInactivityCheckDisabled) 
                {
                    _lastTouchTime = Time.time;
                } 
                else if (!_user.isTutorialRunning
                         && Input.GetMouseButton(0) == false 
                         && timeSinceLastTouch > _kernelSettings.maxInactivityDuration)
                {
                    RestartByInactivityTimeout ();
                }
            }
        }

        private void OnApplicationPause(bool paused)
        {        
            if (_serverTime == null) 
            {
                return;
            }
            DateTime now = _serverTime.GetServerTime();
            if (paused)
            {
                _pauseTime = now;
            }
            else
            {
                if (isMinimizedCheckDisabled == false)
                {
                    if (_pauseTime != default(DateTime))
                    {
                        double seconds = now.Subtract (_pauseTime).TotalSeconds;
                        // Example: a pause lasting 300 seconds with maxMinimizedDuration at 300
                        // restarts here, because this test is >= while the focus path uses >.
                        if (seconds >= _kernelSettings.maxMinimizedDuration)
                        {
                            Restart ();
                            return;            
                        }
                    }
                }
                // Resuming without a restart resets the touch clock, so time spent in the
                // background does not count as inactivity.
                _lastTouchTime = Time.time;
            }
        }

        private void OnVideoGainsFocus()
        {
            Debug.Log ("#Kernel# Video has gained focus. Disabling restart by inactivity or losing focus.");
            _videoHasFocus = true;
        }

        private void OnVideoLosesFocus()
        {
            Debug.Log ("#Kernel# Video has lost focus. Enabling restart by inactivity or losing focus.");
            _videoHasFocus = false;
        }

        private void OnGameLosesFocus()
        {
            // Without server time, nothing is recorded and HasFocus stays as it was.
            if (_serverTime == null) 
            {
                return;
            }
            _pauseStartedTime = _serverTime.GetServerTime();
            HasFocus = false;
            Debug.Log ("#Kernel# Detected game has lost focus. Saving current time.");
        }

        private void OnGameGainsFocus()
        {
            HasFocus = true;
            // Needs a recorded focus-loss time. With maxMinimizedDuration at 300, being away 301
            // seconds restarts through RestartByMinimizedTimeout.
            if (isMinimizedCheckDisabled == false 
                && _serverTime != null 
                && _kernelSettings != null  && _pauseStartedTime!=default(DateTime))
            {
                DateTime now = _serverTime.GetServerTime ();
                double seconds = now.Subtract (_pauseStartedTime).TotalSeconds;
                Debug.Log ("#Kernel# Detected game has gained focus. " + seconds + " seconds has passed since last focus. Timeout at " + _kernelSettings.maxMinimizedDuration);
                if (seconds > _kernelSettings.maxMinimizedDuration)
                {
                    RestartByMinimizedTimeout ();
                }
            }
        }
    }
}
