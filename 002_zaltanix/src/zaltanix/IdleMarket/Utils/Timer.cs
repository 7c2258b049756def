/*
 * Shows the market model's elapsed time in a label and refreshes it on each server
 * SecondElapsedEvent from the message bus. Subscribing and unsubscribing go through the
 * DisplayerBase hooks. ShowInternal does nothing, so the label changes only when Refresh runs,
 * either on those events or when called directly.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;
using zaltanix.coreserver.controllers;
using TMPro;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils {
	public class Timer : DisplayerBase<MarketModel> {
		[SerializeField]
		TextMeshProUGUI _label = default;

		[Zenject.Inject]
		protected IMessageBus MessageBus { get; private set; }

		protected override void SubscribeToEventsInternal() {
			MessageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
		}

		protected override void UnSubscribeToEventsInternal() {
			MessageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
		}

		protected override void ShowInternal(MarketModel element) {}

		public override void Refresh() {
			_label.text = model.elapsedTime.ToShortReadableTime(-1, TIME_UNIT.MINUTES, TIME_UNIT.DAYS);
		}

		void OnSecondElapsedEvent(IMessageBusEvent eventData) {
			Refresh();
		}
	}
}
