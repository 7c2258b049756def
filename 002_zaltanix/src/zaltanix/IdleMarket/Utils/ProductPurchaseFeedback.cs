/*
 * Builds a DOTween sequence that loads a product sprite by name through the injected asset
 * provider. The icon is placed at origin, scaled by _scale and turned away from the main camera,
 * then jumps to target and shrinks away.
 */
using Zaltanix.Core.Game.AssetsProviders;
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils {
	public class ProductPurchaseFeedback : MonoBehaviour {
		[SerializeField]
		SpriteRenderer _icon = default;

		[SerializeField]
		float _scale = 0.25f;

		[Zenject.Inject]
		protected IAssetProvider AssetProvider { get; private set; }

		public Sequence Show(string product, Vector3 origin, Vector3 target, float duration = 1f) {
			Sequence sequence = DOTween.Sequence();
			sequence.SetId("Gameplay");
			sequence.AppendCallback(() => {
				Sprite sprite = AssetProvider.ProvideResourceByName<Sprite>(product, false, CleanType.Temporal);
				_icon.sprite = sprite;
                
				_icon.transform.position = origin;
				_icon.transform.localScale = Vector3.one * _scale;

				Camera cam = Camera.main;
				Vector3 dir = (_icon.transform.position - cam.transform.position).normalized;
				if (dir != Vector3.zero) {
					_icon.transform.rotation = Quaternion.LookRotation(dir);
				}
			});
			// For duration 1, the jump (height 2, one bounce) takes 0.9 s and the shrink to zero
			// the last 0.1 s.
			sequence.Append(_icon.transform.DOJump(target, 2f, 1, duration * 0.9f));
			sequence.Append(_icon.transform.DOScale(0, duration * 0.1f));
			return sequence;
		}
	}
}
