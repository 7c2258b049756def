/*
 * Displays one evolution level as an icon. The level number chooses the sprite by name through the
 * injected asset provider, and AsActive or AsInactive tweens the icon's scale to 1 or 0.8 to show
 * whether it is selected.
 */
using Zaltanix.Core.Game.AssetsProviders;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Evolution
{
    public class EvolutionLevelsListNodeDisplayer : DisplayerBase<int>
    {
        [SerializeField]
        private Image _icon;

        [Inject]
        protected IAssetProvider AssetProvider { get; private set; }
        protected override void ShowInternal(int element)
        {
            var iconSprite = AssetProvider.ProvideResourceByName<Sprite>(CreateIconName(element), false);
            _icon.sprite = iconSprite;
        }

        public void AsActive(float duration = 0.4f)
        {
            _icon.transform.DOScale(1, duration);
        }

        public void AsInactive(float duration = 0.4f)
        {
            _icon.transform.DOScale(0.8f, duration);
        }

        private static string CreateIconName(int level)
        {
            // Level 3 yields "evolution_icon_small_3", which must match a resource name the asset
            // provider can find.
            return string.Format("evolution_icon_small_{0}", level);
        }
    }
}
