/*
 * Holds one research group's header. SetResearchGroup stores the group id, the shop flag and the
 * category index, and sets the localised title from the SHOPS table. Callers place research
 * widgets under the container transform.
 */
using Zaltanix.IdleMarket.Market;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class EpicResearchGroupWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _titleLabel;
        
        [SerializeField] private RectTransform _researchesWidgetParent;
        
        [Inject] 
        private MarketSystem _marketSystem;
        
        private string _groupId;
        
        private bool _hasShopAssociated;

        public int CategoryIndex
        {
            get;
            private set;
        }
        
        public void SetResearchGroup(string id, bool hasShopAssociated, int categoryIndex)
        {
            _groupId = id;
            _hasShopAssociated = hasShopAssociated;
            CategoryIndex = categoryIndex;
            _titleLabel.text = Language.Get(id, "SHOPS");
        }

        public RectTransform GetContainerTransform()
        {
            return _researchesWidgetParent;
        }

        public void RefreshVisuals()
        {
            // Only groups with an associated shop are shown or hidden according to whether that
            // shop is built. Other groups keep whatever active state they already had.
            if (_hasShopAssociated)
            {
                gameObject.SetActive(_marketSystem.HasShopBeenBuilded(_groupId));
            }
        }
    }
}
