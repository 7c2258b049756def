/*
 * Fills one row of the evolution list for a level and handles its buy click. Initialize picks one
 * of four looks by comparing the row index with the current level: owned, current, next to buy, or
 * a locked placeholder. Refresh then only swaps the buy background material as affordability
 * changes. OnEvolutionButtonClick forwards the index to the stored callback at most once per
 * Initialize.
 */
using System;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.IdleMarket.UI.Evolution
{
	public class EvolutionWidget : MonoBehaviour
	{
		[SerializeField]
		[DortanorInspectorLabel("岛屿图标")]
		Image islandIcon;

		[SerializeField]
		[DortanorInspectorLabel("岛屿背景图标")]
		Image islandBgIcon;

		[SerializeField]
		[DortanorInspectorLabel("岛屿名称")]
		TextMeshProUGUI islandName;

		[SerializeField]
		[DortanorInspectorLabel("岛屿描述")]
		TextMeshProUGUI islandDescription;

		[SerializeField]
		[DortanorInspectorLabel("岛屿利润")]
		TextMeshProUGUI earnsMultiplierLabel;

		[SerializeField]
		[DortanorInspectorLabel("岛屿利润父类")]
		GameObject earnsGO;

		[SerializeField]
		[DortanorInspectorLabel("购买按钮")]
		Button buyButton;

		[SerializeField]
		[DortanorInspectorLabel("购买价格")]
		TextMeshProUGUI buyPrice;

		[SerializeField]
		[DortanorInspectorLabel("购买按钮背景框")]
		Image buyButtonBackground;

		[SerializeField]
		[DortanorInspectorLabel("已出售标志")]
		GameObject soldIcon;

		[SerializeField]
		[DortanorInspectorLabel("当前选定高亮框")]
		GameObject currentIcon;

		[SerializeField]
		[DortanorInspectorLabel("岛屿未拥有背景")]
		Material unavailableMat;

		[SerializeField]
		[DortanorInspectorLabel("下一阶段连线")]
		GameObject lineImg;

		/// <summary>
		/// Kept only for the next-to-buy row; null in every other state, which blocks clicks.
		/// </summary>
		System.Action<int> onButtonClick;

		int index;

		bool canPurchase;

		/// <summary>
		/// Cleared by Initialize and set after the first accepted click, blocking repeat purchases
		/// until the row is rebuilt.
		/// </summary>
		bool buttonClicked;

		public void Initialize(int index, int currentIndex, int maxIndex, IAssetProvider assetProvider,
							   double multiplier, double price, bool canPurchase, System.Action<int> onButtonClick)
		{
			lineImg.SetActive(true);
			this.index = index;
			this.canPurchase = canPurchase;
			buttonClicked = false;
			islandName.text = Language.Get("TITLE_" + index, "EVOLUTIONS");
			islandDescription.text = Language.Get("DESCRIPTION_" + index, "EVOLUTIONS");
			islandIcon.sprite = assetProvider.ProvideResourceByName<Sprite>("icon_island_" + index);
			// Levels already passed are marked sold, with no earnings, button or callback.
			if (index < currentIndex)
			{
				soldIcon.SetActive(true);
				currentIcon.SetActive(false);
				earnsGO.SetActive(false);
				buyButton.gameObject.SetActive(false);
				islandBgIcon.material = null;

				this.onButtonClick = null;
				return;
			}

			if (index == currentIndex)
			{
				islandBgIcon.material = null;
				soldIcon.SetActive(false);
				currentIcon.SetActive(true);
				earnsGO.SetActive(true);
				buyButton.gameObject.SetActive(false);

				// Bonus over the base rate: a multiplier of 1.5 gives 50, shown as +50%.
				double percentage = multiplier * 100 - 100;

				earnsMultiplierLabel.text = "+" + percentage.ToDotSeparated("N0") + "%";
				buyPrice.text = price.ToShortUnitWithUnits();
				this.onButtonClick = null;
				// The last level has no following stage, so its connector line is hidden.
				if (index == maxIndex)
					lineImg.SetActive(false);
				return;
			}

			// 这种情况代表目前的岛屿还没解锁，但是可以购买

			if (index == currentIndex + 1 && currentIndex != maxIndex)
			{
				// The buy background starts unavailable; Refresh(true) clears it once the price is
				// affordable.
				islandBgIcon.material = unavailableMat;
				soldIcon.SetActive(false);
				currentIcon.SetActive(false);
				earnsGO.SetActive(true);
				buyButton.gameObject.SetActive(true);
				buyButtonBackground.material = unavailableMat;

				double percentage = multiplier * 100 - 100;

				earnsMultiplierLabel.text = "+" + percentage.ToDotSeparated("N0") + "%";
				buyPrice.text = price.ToShortUnitWithUnits();
				this.onButtonClick = onButtonClick;
				if (index == maxIndex) lineImg.SetActive(false);
				return;
			}

			// 这种情况代表目前的岛屿还没解锁，但也不是下一个要解锁的
			{
				// Hides the real name, text and icon of levels beyond the next one, replacing them
				// with generic explorer text and a locked icon.
				islandBgIcon.material = unavailableMat;
				islandName.text = Language.Get("EXPLORERS_TITLE", "EVOLUTIONS");
				islandDescription.text = Language.Get("EXPLORERS_DESCRIPTION", "EVOLUTIONS");
				islandIcon.sprite = assetProvider.ProvideResourceByName<Sprite>("icon_island_locked");
				soldIcon.SetActive(false);
				currentIcon.SetActive(false);
				earnsGO.SetActive(true);
				earnsMultiplierLabel.text = "?";
				buyButton.gameObject.SetActive(false);
				this.onButtonClick = null;
				lineImg.SetActive(false);
				return;
			}
		}

		/// <summary>
		/// Does not change which parts are visible; only the flag and the buy background follow the
		/// new affordability.
		/// </summary>
		public void Refresh(bool canPurchase)
		{
			this.canPurchase = canPurchase;
			if (canPurchase)
				buyButtonBackground.material = null;
			else buyButtonBackground.material = unavailableMat;
		}

		public void OnEvolutionButtonClick()
		{
			// All three must hold: a callback, affordability from the last Initialize or Refresh,
			// and no earlier click.
			if (onButtonClick != null & canPurchase && !buttonClicked)
			{
				onButtonClick(index);
				buttonClicked = true;
			}
		}
	}
}
