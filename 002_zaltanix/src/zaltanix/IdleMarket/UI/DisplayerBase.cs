/*
 * Generic base for MonoBehaviours that display a model of type T. Show stores the element as
 * model, hands it to the subclass's ShowInternal, then calls Refresh. Subclasses put their event
 * wiring in the Internal hooks. SubscribeToEvents and UnSubscribeToEvents guard those hooks with
 * isSubscribedToEvents. Initialize runs the setup hook before the subscribe hook.
 */
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.IdleMarket.Utils;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    public abstract class DisplayerBase<T> : MonoBehaviour
    {
        [InjectOptional] protected IAssertionSystem Assert;
        
        public T model { get; private set; }

        public bool isSubscribedToEvents { get; private set; }

        public void Initialize()
        {
            InitializeInternal();
            SubscribeToEventsInternal();
        }

        public void SubscribeToEvents()
        {
            // Resubscribing first unhooks the current subscription, so handlers are not added
            // twice.
            if (isSubscribedToEvents) UnSubscribeToEvents();
            SubscribeToEventsInternal();
            isSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (isSubscribedToEvents)
            {
                UnSubscribeToEventsInternal();
                isSubscribedToEvents = false;
            }
        }

        public void Show(T element)
        {
            // The check runs only when an assertion system was injected; model is assigned and
            // shown either way.
            Assert?.IsNotEqual(element, null, "Trying to show a null value in displayer " + name, EErrorMode.USER);
            model = element;
            ShowInternal(element);
            Refresh();
        }

        protected virtual void InitializeInternal()
        {
        }
        
        protected abstract void ShowInternal(T element);
        
        public virtual void Refresh()
        {
        }

        protected virtual void SubscribeToEventsInternal()
        {
        }

        protected virtual void UnSubscribeToEventsInternal()
        {
        }
    }
}
