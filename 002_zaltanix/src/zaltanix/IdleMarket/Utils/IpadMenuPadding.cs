/*
 * Once a main camera exists, sets both offsetMin and offsetMax of this RectTransform to (0,
 * verticalPadding). This shifts the bottom and top edges up by verticalPadding and zeroes the side
 * offsets. The shift applies when the screen matches one of three fixed resolutions or the camera
 * aspect is at least 0.74.
 */
using System.Collections;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils {
	public class IpadMenuPadding : MonoBehaviour {
		public float verticalPadding;

		bool IsMobileAspectRatio => Camera.main.aspect < 0.74f;
		bool IsiPhoneX => Screen.width == 1125 && Screen.height == 2436;
		bool IsGalaxy9 => Screen.width == 1440 && Screen.height == 2960;
		bool IsTabletAspectRatio => Camera.main.aspect >= 0.74f;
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
			// The aspect checks dereference Camera.main, which can still be null early in loading,
			// so this polls once per frame until a main camera appears.
			while (Camera.main == null) {
				yield return null;
			}

			// Example: a 1080x1920 portrait screen has aspect 0.5625, below 0.74, so it gets no
			// padding; 1536x2048 gives 0.75 and is adjusted.
			if(IsiPadPro12 || IsiPadPro11 || IsiPadAir2 || IsTabletAspectRatio) {
				AdjustForTablet();
			}
		}

		void AdjustForTablet() {
			RectTransform rectTransform = GetComponent<RectTransform>();
			rectTransform.offsetMin = new Vector2(0, verticalPadding);
			rectTransform.offsetMax = new Vector2(0, verticalPadding);
		}
	}
}
