/*
 * Renders one product entry of a generator: its required level, its bonus percentage, its icon,
 * and a locked or unlocked look. ShowProduct binds the node to a model and a product index, fills
 * these fields, and then calls Refresh. Refresh can be called again later to update only the lock
 * styling from the model's current ProductIndex.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Generators;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.SellingPoint
{
    public class SellingPointProductListNode : MonoBehaviour
    {
        #region SerializedFields

        [SerializeField]
        private TextMeshProUGUI _targetLevelLabel;
        [SerializeField]
        private TextMeshProUGUI _multiplierLabel;
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private Image _lockedBackground;
        [SerializeField]
        private Image _unlockedBackground;

        [Header("Resources")]
        [SerializeField]
        private Material _unlockedMaterial;
        [SerializeField]
        private Material _lockedMaterial;

        #endregion

        #region Accessors

        /// <summary>
        /// Both values are set by ShowProduct and read by Refresh, so Refresh must not run before a
        /// product has been shown.
        /// </summary>
        public GeneratorModel Model { get; private set; }
        public int ProductIndex { get; private set; }

        [Inject]
        protected IAssetProvider AssetProvider { get; private set; }

        #endregion

        #region Methods

        public void ShowProduct(GeneratorModel model, int productIndex)
        {
            Model = model;
            ProductIndex = productIndex;

            _targetLevelLabel.text = model.GetLevelRequiredForProduct(productIndex).ToString();

            float multiplier = model.GetMultiplierForProduct(productIndex);
            // Turns the multiplier into a bonus percentage. For example, 1.25 gives 25 and 1.0
            // gives 0.
            int rounded = Mathf.RoundToInt(multiplier * 100 - 100);
            if (rounded == 0)
            {
                // GetComponentInChildren called on the parent also checks the parent itself, so
                // the first Image found there or below it is the one that gets disabled.
                Image bgImage = _multiplierLabel.transform.parent.GetComponentInChildren<Image>();
                bgImage.enabled = false;
                _multiplierLabel.text = "";
            }
            else
            {
                _multiplierLabel.text = "+" +  rounded + "%";
            }

            string iconName = model.GetIconNameForProduct(productIndex);
            // The sprite is looked up by name through the injected provider, which stays null
            // unless the node was injected.
            _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(iconName);

            Refresh();
        }

        public void Refresh()
        {
            // The node's own index is compared with the model's ProductIndex. Lower or equal
            // indices get the unlocked look, and only higher ones look locked. For example, with
            // ProductIndex 2, nodes 0 to 2 are unlocked and node 3 is locked.
            int productIndex = Model.ProductIndex;
            if (ProductIndex < productIndex)
            {
                _icon.material = _unlockedMaterial;
                _lockedBackground.gameObject.SetActive(false);
                _unlockedBackground.gameObject.SetActive(true);
            }
            else if (ProductIndex > productIndex)
            {
                _icon.material = _lockedMaterial;
                _lockedBackground.gameObject.SetActive(true);
                _unlockedBackground.gameObject.SetActive(false);
            }
            else
            {
                _icon.material = _unlockedMaterial;
                _lockedBackground.gameObject.SetActive(false);
                _unlockedBackground.gameObject.SetActive(true);
            }
        }

        #endregion
    }
}
