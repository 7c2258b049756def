/*
 * Serves one checkout lane whose FIFO customer queue lives in the generator model. In the WAITING
 * phase, Tick waits for the front customer to reach the register, then counts down a processing
 * time taken from the model, which is zero while boosted. When the time runs out, the customer is
 * charged the ticket cost, the market is told they checked out, they are popped from the queue,
 * the rest of the queue is moved up, a random register sound plays and events are published.
 * CheckoutSystem uses CanPlaceNew and Place to fill the lane, and Init must run before Tick.
 */
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zaltanix.IdleMarket.Checkout {
	public class CheckoutController : GeneratorControllerBase {
		[Zenject.Inject] private AudioSystem _audioSystem;
		[SerializeField] [Header("排队间隔")]
		private Vector3 displacementQueue;

		private ePhase _phase;
		private float processingTimeLeft;
		private float _nextUpdateWidget;

		private AudioSource _audioSource;
		private float _processingDuration;
		public GeneratorView GeneratorView => _view as GeneratorView;


		public override void Init(GeneratorModel model) {
			base.Init(model);
			_phase = ePhase.WAITING;
			_audioSource = GetComponentInChildren<AudioSource>();
		}

		public bool CanPlaceNew() {
			// The lane accepts people only once it is built (level above zero) and while its queue
			// is below MaxQueue.
			if (_model.level > 0 && _model.queueCheckout.Count < _model.MaxQueue) {
				return true;
			}

			return false;
		}

		public double GetTicketCost() {
			//obtenemos el costo base para el nivel de la caja
			return _model.GetTicketCost(_marketSystem.GetAvaiableZones());
		}

		public int GetQueueSize() {
			return _model.queueCheckout.Count;
		}

		public void Place(PeopleController man) {
			_model.queueCheckout.Add(man);
			man.EnterCheckout(this);
		}

		public Vector3 GetPositionInQueue(int man) {
			for (int i = 0; i < _model.queueCheckout.Count; i++) {
				if (_model.queueCheckout[i].GetId() == man) {
					// For example, the customer at index 2 stands at the first position plus twice
					// displacementQueue. An id that is not in the queue gets Vector3.zero.
					return _view.GetCostumerPosition(0) + displacementQueue * i;
				}
			}

			return Vector3.zero;
		}

		public void SetPeopleOnQueue(PeopleController man) {
			_model.queueCheckout.Add(man);
			man.EnterCheckout(this);
			man.SetOnCheckout(GetPositionInQueue(man.GetModel().id));
			// When this customer is alone in the queue, RefreshQueue calls EnterCheckout on them
			// again.
			if (_model.queueCheckout.Count == 1) {
				RefreshQueue();
			}
		}


		public override void Tick(float deltaTime) {
			base.Tick(deltaTime);

			switch (_phase) {
				case ePhase.WAITING: {
					//mientras haga cola, procesa cuando llega su turno.
					if (_model.queueCheckout.Count > 0) {
						// Nothing happens until the front customer reports that they are standing
						// at the checkout position.
						if (_model.queueCheckout[0].InCheckoutPosition()) {
							StartProcessing();
							break;
						}
					}
				}
					break;
				case ePhase.PROCESSING: {
					processingTimeLeft -= deltaTime;
					// Processing ends on the tick that brings the remaining time to zero or below.
					// A zero (boosted) duration therefore ends on the next tick.
					if (processingTimeLeft > 0) {
						_nextUpdateWidget -= deltaTime;
						UpdateProcessing();
						break;
					}

					EndProcessing();
				}
					break;
			}
		}

		public double GetCurrentProduction() {
			return _model.GetCurrentProduction();
		}

		// Notificar a toda la cola que avancen, y el primero comience a cobrar.
		private void RefreshQueue() {
			foreach (PeopleController man in _model.queueCheckout) {
				man.EnterCheckout(this);
			}
		}

		private void StartProcessing() {
			_phase = ePhase.PROCESSING;
			// Boosted lanes get a zero duration, so customers are served almost instantly.
			_processingDuration = _model.IsBoosted ? 0f : _model.CalculateCheckoutDuration();
			processingTimeLeft = _processingDuration;
			GeneratorView.StartProduction(0);
			// The widget first refreshes after 0.05 seconds and then every 0.1 seconds, instead of
			// every frame.
			_nextUpdateWidget = 0.05f;
			MessageBus.Notify<PeopleCheckoutStartedEvent>(new PeopleCheckoutStartedEvent());
		}

		void UpdateProcessing() {
			// The ratio falls from 1 toward 0; for example, 1.5 seconds left of 3 gives 0.5. This
			// is only reached while time is left, so the duration is positive.
			float ratio = processingTimeLeft / _processingDuration;

			if (_nextUpdateWidget <= 0) {
				GeneratorView.UpdateProductionStatus(0, ratio);
				_nextUpdateWidget += 0.1f;
			}
		}

		private void EndProcessing(bool isLog = false) {
			PeopleController man = _model.queueCheckout[0];
			// The price is recomputed with the zones available now, not the ones available when
			// processing started.
			double coins = _model.GetTicketCost(_marketSystem.GetAvaiableZones());
			man.AddValue(coins);
			_marketSystem.Checkout(man.GetId());
			_model.queueCheckout.RemoveAt(0);
			RefreshQueue();
			_phase = ePhase.WAITING;
			GeneratorView.EndProduction(0);
			PlayRandomCheckout();
			MessageBus.Notify<PeopleCheckoutFinishedEvent>(new PeopleCheckoutFinishedEvent());
			MessageBus.Notify<PeoplePayInCheckoutEvent>(new PeoplePayInCheckoutEvent(man, this));
		}

		#region Boosts

		protected override void OnBoostStarted() {
			// A boost that starts mid-service finishes the current customer immediately.
			if (_phase == ePhase.PROCESSING) {
				EndProcessing();
			}
		}

		#endregion

		#region Sounds

		private void PlayRandomCheckout() {
			// The integer overload of Random.Range excludes the maximum, so the clip chosen is
			// cash_register_1 to cash_register_4.
			int cashierSoundIndex = Random.Range(1, 5);
			string cashierSound = $"cash_register_{cashierSoundIndex}";
			// The audio source is fetched again if Init did not find one.
			if (_audioSource == null) {
				_audioSource = GetComponentInChildren<AudioSource>();
			}

			_audioSource.clip = _audioSystem.FindClip(cashierSound, AudioSystem.ECategory.SoundEffect);
			_audioSource.Play();
		}
				

		public bool BoosActive() {
			return _model.IsBoosted;
		}


		#endregion


		private enum ePhase {
			WAITING,
			PROCESSING,
		}
	}
}
