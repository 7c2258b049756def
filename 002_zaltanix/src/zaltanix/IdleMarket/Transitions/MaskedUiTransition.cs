/*
 * Reveals and hides a RawImage by tweening one float on its material with DOTween, and each
 * direction uses its own Transition settings for texture, parameter, hidden value and shown value.
 * Each method returns a Sequence whose first callback loads the texture and the start value, so
 * the material changes when the sequence plays, not when it is built.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Zaltanix.IdleMarket.Transitions
{
	public class MaskedUiTransition : MonoBehaviour
	{
		[Header("Setup")]
		public Transition inTransition;
		public Transition outTransition;

		[Header("References")]
		[SerializeField]
		private RawImage _image;

		public bool IsVisible { get; private set; }

		/// <summary>
		/// A zero-duration out transition, which hides the image and deactivates the GameObject on
		/// playback.
		/// </summary>
		public void Initialize()
		{
			IsVisible = false;
			TransitionOut(0);
		}

		public Sequence TransitionIn(float duration)
		{
			var sequence = DOTween.Sequence();

			var material = _image.material;

			// Set while the sequence is built, before it plays; TransitionOut likewise clears it
			// at build time.
			IsVisible = true;
				
			sequence.AppendCallback(() =>
			{
				// Activated inside the callback, so the object appears only when playback reaches
				// it.
				gameObject.SetActive(true);
				material.SetTexture(inTransition.textureName, inTransition.texture);
				material.SetFloat(inTransition.parameterName, inTransition.hiddenValue);
			});

			sequence.Append(material.DOFloat(inTransition.shownValue, inTransition.parameterName, duration));

			return sequence;
		}
		
		public Sequence TransitionOut(float duration)
		{
			var sequence = DOTween.Sequence();
	 
			var material = _image.material;

			sequence.AppendCallback(() =>
			{
				material.SetTexture(outTransition.textureName, outTransition.texture);
				material.SetFloat(outTransition.parameterName, outTransition.shownValue);
			});

			sequence.Append(material.DOFloat(outTransition.hiddenValue, outTransition.parameterName, duration));

			sequence.AppendCallback(() =>
			{
				gameObject.SetActive(false);
			});
			
			IsVisible = false;

			return sequence;
		}
	}
}
