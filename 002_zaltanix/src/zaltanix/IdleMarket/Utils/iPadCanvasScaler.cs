/*
 * Once a main camera exists, sets the CanvasScaler to match width (0) or height (1), then marks
 * itself set up so later enables skip the check. Exact resolutions are tested first, then the
 * camera aspect against 0.625. The two aspect tests cover every value, so every screen ends up
 * with one setting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.Utils {
	public class iPadCanvasScaler : MonoBehaviour {
		public CanvasScaler canvasScaler;
		public static float matchWidthOrHeight;

		bool IsMobileAspectRatio => Camera.main.aspect < 0.625f;
		bool IsiPhoneX => Screen.width == 1125 && Screen.height == 2436;
		bool IsGalaxy9 => Screen.width == 1440 && Screen.height == 2960;
		bool IsTabletAspectRatio => Camera.main.aspect >= 0.625f;
		bool IsiPadPro12 => Screen.width == 2048 && Screen.height == 2732;
		bool IsiPadPro11 => Screen.width == 1668 && Screen.height == 2388;
		bool IsiPadAir2 => Screen.width == 1536 && Screen.height == 2048;


		private bool _isSetup;

		void OnEnable() {
			if (!_isSetup) {
				StartCoroutine(WaitAndSetup());
			}
		}	

		IEnumerator WaitAndSetup() {
			while (Camera.main == null) {
				yield return null;
			}

			if(IsiPhoneX || IsGalaxy9) {
				AdjustForMobile();
			}
			else if (IsiPadPro12 || IsiPadPro11 || IsiPadAir2) {
				AdjustForTablet();
			}
			else if(IsMobileAspectRatio) {
				AdjustForMobile();
			}
			else if(IsTabletAspectRatio) {
				AdjustForTablet();
			}

			_isSetup = true;
		}

		void AdjustForMobile() {
			canvasScaler.matchWidthOrHeight = 0f;
		}

		void AdjustForTablet() {
			canvasScaler.matchWidthOrHeight = 1f;
		}
	}
}
