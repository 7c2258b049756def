/*
 * Inbox state holding a refresh stamp, messages keyed by string, and a message count backed by a
 * reactive property.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class InBoxModel
    {
        public int last_refresh;

        private readonly ReactiveProperty<int> _rxMessageCount = new ReactiveProperty<int>();

        public int message_count
        {
            get => _rxMessageCount.Value;
            set => _rxMessageCount.Value = value;
        }

        /// <summary>
        /// The listener gets the current count at subscription, then each changed value; dispose
        /// the result to stop.
        /// </summary>
        public IDisposable SubscribeToClaimed(Action<int> onClaimed)
        {
            return _rxMessageCount.Subscribe(onClaimed);
        }

        public Dictionary<string, Message> messages = new Dictionary<string, Message>();
    }
}
