/*
 * Main menu that finds the scene's Zenject container on its first Initialize and resolves the
 * video ad system from it. The video ads button then shows the video under the "MAIN_MENU" id,
 * with a null second argument.
 */
using zaltanix.ui;
using zaltanix.video;
using UnityEngine;
using Zenject;
using Zaltanix.Core.Utils;
using zaltanix.corebase;
using Newtonsoft.Json;

namespace zaltanix.game.ui
{
    public class MainMenu : BasicMenu
    {
        private DiContainer _container;
        
        //systems
        private VideoAdSystem _videoAdSystem;

        public override void Initialize()
        {
            // Initialize must run before OnVideoAdsButtonClick; otherwise the click finds
            // _videoAdSystem still null.
            if (_container == null)
            {
                _container = FindObjectOfType<SceneContext>().Container;
                
                _videoAdSystem = _container.Resolve<VideoAdSystem>();
            }
        }
        
        public void OnVideoAdsButtonClick()
        {
            _videoAdSystem.ShowVideo("MAIN_MENU", null);
        }

        public void OnSalesButtonClicked()
        {
        }
    }
}
