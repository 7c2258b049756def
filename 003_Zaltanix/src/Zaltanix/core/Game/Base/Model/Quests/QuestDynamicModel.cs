/*
 * Per-player quest state whose completion and claim flags are reactive properties, so other code
 * can subscribe to them and completion can be forwarded to the message bus.
 */
using System;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using UniRx;
using Zenject;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
    using Events;
    public class QuestDynamicModel
    {
        private readonly ReactiveProperty<bool> _rxIsCompleted = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> _rxIsClaimed = new ReactiveProperty<bool>();

        public string id;
        public string template_id;
        public int start_time;

        public bool is_completed
        {
            get => _rxIsCompleted.Value;
            set => _rxIsCompleted.Value = value;
        }

        public bool is_claimed
        {
            get => _rxIsClaimed.Value;
            set => _rxIsClaimed.Value = value;
        }

        public float[] progress;
        public string[] visual_progress;
        public int[] goal_start_amount;
        public bool[] goal_completed;
        protected bool alreadySubscribed = false;
        
        /// <summary>
        /// The flag keeps repeated calls from adding a second bus subscription. Because a reactive
        /// property pushes its current value on subscribe, a quest already completed at this point
        /// publishes its event at once; after that, only a change to true publishes again.
        /// </summary>
        public void InitSubscriptions(IMessageBusGlobalSubscriber _messageBus)
        {
            if (alreadySubscribed) return;
            alreadySubscribed = true;
            
            _rxIsCompleted.Subscribe(newValue =>
            {
                if (newValue)
                {
                    _messageBus.Notify<EventQuestCompleted>(new EventQuestCompleted(id));
                }
            });
        }

        /// <summary>
        /// Both subscribe helpers push the current value first, then each change.
        /// </summary>
        public IDisposable SubscribeToCompletion(Action<bool> onCompletion)
        {
            return _rxIsCompleted.Subscribe(onCompletion);
        }

        public IDisposable SubscribeToClaimed(Action<bool> onClaimed)
        {
            return _rxIsClaimed.Subscribe(onClaimed);
        }
    }
}
