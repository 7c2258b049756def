/*
 * Requests a gacha spin from the server rather than drawing locally. LaunchSpin looks the spin id
 * up in the static model and sends a CallSpinLaunch made by the injected call factory. It passes
 * the returned prizes, or the error code, to the caller's callbacks. Dependencies are injected by
 * Zenject, so instances must be created through the container for those fields to be set.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using haxe.lang;
using zaltanix.corebase;
using Zenject;
using zaltanix.coreserver.controllers;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using zaltanix.security; 

namespace zaltanix.gacha
{
	public class GachaSpinSystem
	{

		public delegate void OnSpinSuccess(zaltanix.coreserver.calls.gachas.GachaPrizesModel[] prizes);
		public delegate void OnSpinError(int errorCode);

		[Inject] private DiContainer _zenject;

		[Inject] private IGameStaticModel _gameStaticModel;
		[Inject] private ServerTimeController _serverTime;
		[Inject] private UserController _userController;
		[Inject] private CallFactory _callFactory;

		public void LaunchSpin(string spinId, OnSpinSuccess spinSuccessCallback, OnSpinError spinErrorCallback)
		{

			zaltanix.corebase.GachaSpinStaticModel gachaSpinModel = _gameStaticModel.GetGachaSpin(spinId);

			// An unknown or inactive spin returns without calling either callback, so the caller
			// receives no result at all.
			if (gachaSpinModel == null ) { return; }

			if (!gachaSpinModel.active) { return; }

			CallSpinLaunch call = _callFactory.Create<CallSpinLaunch>();
			call.spin = spinId;

			call.Call((CallBase callObject) => {

				// Both outcomes are logged at error level.
				DortanorLog.Error("Success");

				// The call object passed back is the CallSpinLaunch sent above, which carries the
				// prizes from the response.
				CallSpinLaunch castObj = (CallSpinLaunch) callObject;
				if(spinSuccessCallback != null) {
					spinSuccessCallback(castObj.prizes);
				}
			}, 

				(CallBase callObject) => {
					DortanorLog.Error("Failure");
					// The error code is read from the failed call object and passed on.
					CallSpinErrorCallback(callObject.errorCode, spinErrorCallback);
				});
		}

		private void CallSpinErrorCallback(int errorCode, OnSpinError spinErrorCallback) {

			// A null error callback is skipped, so callers may pass null when they don't need
			// error handling.
			if (spinErrorCallback != null)
			{
				spinErrorCallback( errorCode);
			}
		}
	}
}
