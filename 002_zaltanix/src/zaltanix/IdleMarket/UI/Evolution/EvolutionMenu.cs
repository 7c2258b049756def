/*
 * Fills a scrolling list of EvolutionWidget rows from MarketSystem's current evolution level,
 * animates the menu in and scrolls to the current row. A row's buy click returns through
 * OnEvolveButtonClicked to MarketSystem.BuyEvolution, and Refresh recomputes on every row whether
 * the next level is affordable.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Zenject;
using Zaltanix.Core.Game.AssetsProviders;
using UnityEngine.UI;
using UnityEngine.Events;
using Zaltanix.IdleMarket.Market;

namespace Zaltanix.IdleMarket.UI.Evolution
{
	public class EvolutionMenu : MarketMenu
	{
		[Inject]
		private IAssetProvider assetProvider;

		[SerializeField]
		CanvasGroup _headerArea;

		[SerializeField]
		CanvasGroup _bodyArea;

		[SerializeField]
		private Image _whiteImage;

		[SerializeField]
		private List<EvolutionWidget> widgets = new List<EvolutionWidget>();

		[SerializeField]
		private ScrollRect scrollRect;

		[Inject]
		protected MarketSystem marketSystem { get; private set; }

		public int CurrentIndex { get; private set; }
		protected override void InitializeInternal()
		{
		}

		protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
		{
			// Resets the overlay left by FadeToWhite to transparent and hidden, so each show
			// starts uncovered.
			_whiteImage.DOFade(0, 0);
			_whiteImage.gameObject.SetActive(false);
			var currentEvolution = marketSystem.GetModel().evolution;

			var max = marketSystem.MaxEvolutionLevel;
			// Shows rows up to two past the current level, capped near the top: with max 10, level
			// 3 gives rows 0..5 and level 9 gives rows 0..10.
			var maxToShow = currentEvolution >= max - 1 ? max : Mathf.Clamp(currentEvolution + 2, 0, max + 1);

			for (var i = 0; i <= maxToShow; i++)
			{
				// Grows the list on demand by cloning the first or second widget by index parity,
				// placing the clone under the first widget's parent.
				if (widgets.Count <= i)
					widgets.Add(Instantiate<EvolutionWidget>(widgets[i % 2], widgets[0].transform.parent));
				// Only the level right after the current one is buyable, and only when money
				// covers its cost.
				var canBuy = marketSystem.GetMoney() >= marketSystem.GetEvolutionCost(i) &&
				             currentEvolution + 1 == i;
				widgets[i].Initialize(i, currentEvolution, max, assetProvider,
				                      marketSystem.GetEvolutionMultiplier(i), marketSystem.GetEvolutionCost(i), canBuy,
				                      OnEvolveButtonClicked);
			}


			var model = marketSystem.GetModel();

			DOTween.Sequence()
			       .SetId("UI");
			var sequence = UIAnimations.ShowMenu(_headerArea, new []
			{
				_bodyArea,
			}, duration);

			// Runs once the show animation ends; 1 is the top, so level 3 with maxToShow 5 scrolls
			// to 1 - 3/5 = 0.4.
			sequence.AppendCallback(() =>
			{
				scrollRect.verticalNormalizedPosition = 1- ((float)currentEvolution / (float)maxToShow);
			});
			return sequence;
		}

		protected override Sequence HideAnimatedInternal(float duration = 0.2f)
		{
			return UIAnimations.HideMenu(_headerArea, new []
			{
				_bodyArea,
			}, duration);
		}

		protected override void SubscribeToEventsInternal()
		{
		}

		protected override void UnSubscribeToEventsInternal()
		{
		}

		private void OnEvolveButtonClicked(int index)
		{
			DortanorLog.Log("OnEvolveButtonClicked", index);
			marketSystem.BuyEvolution(index);
		}
		
		protected override void Refresh()
		{
			base.Refresh();
			for (int i = 0; i < widgets.Count; i++)
			{
				var canBuy = marketSystem.GetMoney() >= marketSystem.GetEvolutionCost(i) &&
				marketSystem.GetModel().evolution+1 == i;
				widgets[i].Refresh(canBuy);
			}
		}

		
		public void FadeToWhite()
		{
			_whiteImage.gameObject.SetActive(true);
			_whiteImage.DOFade(1, .5f);
		}
	}
}
