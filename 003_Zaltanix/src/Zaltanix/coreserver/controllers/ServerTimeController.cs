using System;
using UnityEngine;
using Zaltanix.Messaging;
using Zenject;

namespace zaltanix.coreserver.controllers
{
    /// <summary>
    /// The server's clock: the last time the server told, moved on by the time played since. Sends
    /// a SecondElapsedEvent once a second.
    /// </summary>
    public class ServerTimeController : ITickable
    {
        public struct SecondElapsedEvent : IMessageBusEvent
        {
        }

        [Inject] private IMessageBus _messageBus;

        private DateTime _syncTime = DateTime.UtcNow;
        private float _syncRealtime = UnityEngine.Time.realtimeSinceStartup;
        private float _lastSecond = UnityEngine.Time.realtimeSinceStartup;

        public int Time
        {
            get { return GetServerTimestamp(); }
        }

        public DateTime GetServerTime()
        {
            return _syncTime.AddSeconds(UnityEngine.Time.realtimeSinceStartup - _syncRealtime);
        }

        public int GetServerTimestamp()
        {
            return (int)(GetServerTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// Takes the server's clock, as a server answer gives it, from now on.
        /// </summary>
        public void SetServerTimestamp(int timestamp)
        {
            _syncTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp);
            _syncRealtime = UnityEngine.Time.realtimeSinceStartup;
        }

        public void Tick()
        {
            while (UnityEngine.Time.realtimeSinceStartup - _lastSecond >= 1f)
            {
                _lastSecond += 1f;
                _messageBus.Notify(new SecondElapsedEvent());
            }
        }
    }
}
