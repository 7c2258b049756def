/*
 * Drives chest opening against the server. Each public action first looks up the chest, checking
 * the free-chest list before the chest warehouse. It then validates the chest's opening state,
 * timing and premium balance locally, and sends a factory-built server call stamped with the
 * server timestamp. When a finishing or instant call succeeds, the chest is removed from the
 * player model and the warehouse before the success callback receives the prizes. Every validation
 * or call failure goes to the error callback as a single error code. Instant-open prices convert
 * the remaining seconds into the premium resource through the buildings controller's resources.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.chests;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.security;
using System;
using Zenject;

namespace zaltanix.chests
{
	public class ChestSystem
	{
		/// <summary>
		/// Bound by the "localplayer" id; holds the free and player chest lists that GetChest and
		/// RemoveChest use.
		/// </summary>
		[Inject(Id = "localplayer")]
		private IGameDynamicModel _gameDynamicModel = null;

		[Inject]
		private ServerTimeController _serverTime = null;

		[Inject]
		private buildings.BuildingsController _buildingsController = null;

		[Inject]
		private CallFactory _callFactory = null;

		[Inject]
		private IWarehouse<ChestModel> _chestWarehouse = null;

		#region Public
		public delegate void OnChestError(int errorCode);
		public delegate void OnChestStartOpenSuccess();
		public delegate void OnChestSuccess(GachaPrizesModel[] prizes);

		/// <summary>
		/// Only a chest that is not already opening can be started. The local model is left
		/// unchanged, and the success callback receives no data.
		/// </summary>
		public void StartOpen(string chestId, OnChestStartOpenSuccess successCallback, OnChestError errorCallback)
		{
			bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

			if (chestModel == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}

			if (chestModel.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}

			int timestamp = _serverTime.GetServerTimestamp();

            CallStartOpen call = _callFactory.Create<CallStartOpen>();

			call.Id = chestId;
			call.Time = timestamp;

            call.Call((CallBase callObject) => {
				var call2 = (CallStartOpen)callObject;

				if (successCallback != null)
				{
					successCallback();
				}
			},
			(CallBase callObject) =>
			{
				// Every server-side failure is reported as ResultCallError, whatever its cause.
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		/// <summary>
		/// Skips the timed phase entirely. The chest must not be opening, and ValidateResources
		/// prices it from the dynamic model's finishOpenTime rather than from the template's
		/// time_to_open.
		/// </summary>
		public void OpenInstantly(string chestId, string chestInventoryIndex, OnChestSuccess successCallback, OnChestError errorCallback)
		{
            bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

			if (chestModel == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}

			if (chestModel.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}

			if (!ValidateResources(chestModel))
			{
				CallChestErrorCallback(ErrorCodes.ChestsNotEnoughResources, errorCallback);
				return;
			}

			int timestamp = _serverTime.GetServerTimestamp();

			CallOpenInstantly call = _callFactory.Create<CallOpenInstantly>();

			call.Id = chestId;
			call.Time = timestamp;

			call.Call((CallBase callObject) => {
                // Removal runs only after the server confirms, and before the success callback, so
                // the callback sees the updated inventory.
                RemoveChest(chestId, chestInventoryIndex, isFreeChest);

                var call2 = (CallOpenInstantly)callObject;

				if (successCallback != null)
				{
					successCallback(call2.prizes);
				}
			},
			(CallBase callObject) =>
			{
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		/// <summary>
		/// Requires a chest that is opening and whose finishOpenTime has been reached; no premium
		/// check is made.
		/// </summary>
		public void FinishOpen(string chestId, string chestInventoryIndex, OnChestSuccess successCallback, OnChestError errorCallback)
		{
			bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

			if (chestModel == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}

			if (!chestModel.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}
			// The comparison is strict, so a server time exactly equal to finishOpenTime is
			// accepted.
			if(_serverTime.GetServerTime() < chestModel.finishOpenTime)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
				return;
			}

			int timestamp = _serverTime.GetServerTimestamp();

			CallFinishOpen call = _callFactory.Create<CallFinishOpen>();

			call.Id = chestId;
			call.Time = timestamp;

			call.Call((CallBase callObject) => {
                
                RemoveChest(chestId, chestInventoryIndex, isFreeChest);

                var call2 = (CallFinishOpen)callObject;

				if (successCallback != null)
				{
					successCallback(call2.prizes);
				}
			},
			(CallBase callObject) =>
			{
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		/// <summary>
		/// Takes no inventory index, and otherwise applies the same state and time checks as
		/// FinishOpen.
		/// </summary>
		public void FinishOpenFree(string chestId, OnChestSuccess successCallback, OnChestError errorCallback)
		{
            bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

            if (chestModel == null)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
                return;
            }
            
            if (!chestModel.isOpening)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
                return;
            }
            if (_serverTime.GetServerTime() < chestModel.finishOpenTime)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
                return;
            }

            int timestamp = _serverTime.GetServerTimestamp();

			CallFinishOpenFree call = _callFactory.Create<CallFinishOpenFree>();

			call.Id = chestId;
			call.Time = timestamp;

			call.Call((CallBase callObject) => {
                
                // The chest id doubles as the inventory index, so the chest is removed from the
                // free list by its id.
                RemoveChest(chestId, chestId, isFreeChest);

                var call2 = (CallFinishOpenFree)callObject;

				if (successCallback != null)
				{
					successCallback(call2.prizes);
				}
			},
			(CallBase callObject) =>
			{
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		/// <summary>
		/// Accepts only the window startOpenTime &lt;= now &lt; finishOpenTime. Once finishOpenTime
		/// is reached this rejects the chest, and FinishOpen accepts it instead.
		/// </summary>
		public void FinishOpenInstantly(string chestId, string chestInventoryIndex, OnChestSuccess successCallback, OnChestError errorCallback)
		{
			bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

            if (chestModel == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}

			if (!chestModel.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}

			DateTime sTime = _serverTime.GetServerTime();
			if (sTime < chestModel.startOpenTime || sTime >= chestModel.finishOpenTime)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
				return;
			}

			if (!ValidateResources(chestModel))
			{
				CallChestErrorCallback(ErrorCodes.ChestsNotEnoughResources, errorCallback);
				return;
			}

			int timestamp = _serverTime.GetServerTimestamp();

			CallFinishOpenInstantly call = _callFactory.Create<CallFinishOpenInstantly>();

			call.Id = chestId;
			call.Time = timestamp;

			call.Call((CallBase callObject) => {
                
                RemoveChest(chestId, chestInventoryIndex, isFreeChest);

                var call2 = (CallFinishOpenInstantly)callObject;

				if (successCallback != null)
				{
					successCallback(call2.prizes);
				}
			},
			(CallBase callObject) =>
			{
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		/// <summary>
		/// The result is not clamped, so it turns negative after finishOpenTime. For example, a
		/// finish time of 12:00:30 with a server time of 12:00:00 gives 30 seconds.
		/// </summary>
		public TimeSpan GetOpenTimeLeft(ChestDynamicModel chestModel)
		{
            DateTime serverTime = _serverTime.GetServerTime();
            TimeSpan timeLeft = chestModel.finishOpenTime - serverTime;
            
			return timeLeft;
		}

		/// <summary>
		/// A chest that is not opening reports its full template duration, read as seconds; for
		/// example, a time_to_open of 3600 gives 1 hour.
		/// </summary>
		public TimeSpan GetOpenTimeLeft(ChestModel chestModel)
		{
			if (chestModel.data.isOpening)
				return GetOpenTimeLeft(chestModel.data);
			else
				return new TimeSpan(0, 0, chestModel.template.time_to_open);
		}

		/// <summary>
		/// The out parameter returns the same time span that was priced, so callers can display it
		/// next to the price.
		/// </summary>
		public int GetOpenInstantlyPriceQuantity(ChestDynamicModel chestModel, out TimeSpan timeLeft)
		{
			timeLeft = GetOpenTimeLeft(chestModel);

			return GetOpenInstantlyPriceQuantity(timeLeft);
		}

		public int GetOpenInstantlyPriceQuantity(ChestModel chestModel, out TimeSpan timeLeft)
		{
			timeLeft = GetOpenTimeLeft(chestModel);

			return GetOpenInstantlyPriceQuantity(timeLeft);
		}

		/// <summary>
		/// The price's currency is whatever id the buildings controller's resources report as
		/// premium.
		/// </summary>
		public string GetOpenInstantlyPriceResource()
		{
			return _buildingsController.resources.GetPremiumId();
        }
        #endregion
        #region Private
        /// <summary>
        /// Flooring drops fractional seconds, so 90.7 s is priced as 90. A negative span floors
        /// away from zero, so -0.5 s becomes -1. The seconds are converted using the "time"
        /// resource key.
        /// </summary>
        private int GetOpenInstantlyPriceQuantity(TimeSpan timeLeft)
		{
			var resourcesWarehouse = _buildingsController.resources;

			int timeLeftInSeconds = (int)Math.Floor(timeLeft.TotalSeconds);

			return resourcesWarehouse.CalculateConversionToPremium("time", timeLeftInSeconds);
		}

		/// <summary>
		/// Succeeds when the premium balance is at least the price; an equal balance is enough.
		/// </summary>
		private bool ValidateResources(ChestDynamicModel chestModel)
		{            
            int premiumResources = _buildingsController.resources.GetPremium();

			TimeSpan timeLeft;
			int priceResources = GetOpenInstantlyPriceQuantity(chestModel, out timeLeft);

			if (premiumResources < priceResources)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// With a null callback, the error is dropped without any other report.
		/// </summary>
		private void CallChestErrorCallback(int errorCode, OnChestError errorCallback)
		{
			// Launch error callback
			if (errorCallback != null)
			{
				errorCallback(errorCode);
			}
        }

        /// <summary>
        /// The free list wins: if the id is found there, isFreeChest is true and the warehouse is
        /// never consulted. Otherwise the method returns the warehouse entry's data, or null when
        /// neither source has the id.
        /// </summary>
        private ChestDynamicModel GetChest(string chestId, out bool isFreeChest)
        {
            ChestDynamicModel chestModel = _gameDynamicModel.GetFreeChest(chestId);
            if (chestModel != null)
            {
                isFreeChest = true;
                return chestModel;
            }
            else
            {
                isFreeChest = false;
            }

            ChestModel cModel = _chestWarehouse.Find(chestId);
            if (cModel != null)
            {
                chestModel = cModel.data;
            }

            return chestModel;
        }

        /// <summary>
        /// The inventory index picks the entry in the free or player list, while the chest id is
        /// unregistered from the warehouse in both cases.
        /// </summary>
        private void RemoveChest(string chestId, string chestInventoryIndex, bool isFreeChest)
        {
            if (isFreeChest)
            {
                _gameDynamicModel.RemoveFreeChest(chestInventoryIndex);
            }
            else
            {
                _gameDynamicModel.RemovePlayerChest(chestInventoryIndex);
            }
            _chestWarehouse.Unregister(chestId);
        }
        #endregion
    }
}
