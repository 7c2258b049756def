/*
 * Popup with a support button whose click listener is added and removed with the popup's event
 * subscription, plus a helper that URL-escapes text with spaces written as %20.
 */
using System;
using zaltanix.corebase.user;
using Zaltanix.IdleMarket.UI.Buttons;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class FAQPopup : MarketPopup
    {
        [SerializeField] private MarketButton _supportButton;
        [Inject(Id = "localplayer")]
        private UserModel _userModel;

        #region EVENTS
        protected override void SubscribeToEventsInternal()
        {
            _supportButton.onClick.AddListener(OnSupportButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _supportButton.onClick.RemoveListener(OnSupportButtonClicked);
        }
        #endregion

        private void OnSupportButtonClicked()
        {
            
        }

        private string EscapeURL(string url)
        {
            // UnityWebRequest.EscapeURL encodes spaces as '+' and a literal '+' as %2B, so this
            // replace only rewrites spaces: "a b" becomes "a%20b".
            return UnityWebRequest.EscapeURL(url).Replace("+", "%20");
        }
    }
}
