/*
 * Shows one sale id on a Unity button, buys that sale through the injected sales system when
 * clicked, and then shows the outcome. AssociateWith must run before OnClick or Clean, because it
 * caches the Button they use. Success and failure both disable the button, set the success or
 * error sprite, and publish a SaleCompletedEvent. Clean makes the button clickable again with the
 * normal sprite.
 */
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zaltanix.Messaging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Core.Game.Sales
{
    [RequireComponent(typeof(Button))]
    public class SaleButton : MonoBehaviour
    {
        [Header("References")]
        [SerializeField]
        private Image _backgroundImage;
        [SerializeField]
        private TextMeshProUGUI _label;
        
        [Header("Resources")]
        [SerializeField]
        private Sprite _normalSprite;
        [SerializeField]
        private Sprite _successSprite;
        [SerializeField]
        private Sprite _errorSprite;

        public string SaleId { get; private set; }
        
        [Inject]
        private zaltanix.inapp.ISalesSystem _saleSystem;
        [Inject]
        private IMessageBus _messageBus;
        
        private Button _button;
        
        public void AssociateWith(string saleId)
        {
            SaleId = saleId;
            _label.text = saleId;
            _button = GetComponent<Button>();
            _button.interactable = true;
        }
        
        public void OnClick()
        {
            // If no id is set, or it is empty, the click does nothing and no purchase call is
            // made.
            if (!string.IsNullOrEmpty(SaleId)) {
                _saleSystem.Purchase(SaleId, 
                    delegate(CallPurchaseSale purchase) {
                        _button.interactable = false;
                        _backgroundImage.sprite = _successSprite;
                        _messageBus.Notify(new SaleCompletedEvent());
                    }, 
                    delegate
                    {
                        _button.interactable = false;
                        _backgroundImage.sprite = _errorSprite;
                        _messageBus.Notify(new SaleCompletedEvent());
                    });
            }
        }

        public void Clean()
        {
            _button.interactable = true;
            _backgroundImage.sprite = _normalSprite;
        }
        
        /// <summary>
        /// It carries no data, so listeners learn only that some sale finished, not which sale or
        /// whether it succeeded.
        /// </summary>
        public class SaleCompletedEvent : IMessageBusEvent
        {
        }

    }
}
