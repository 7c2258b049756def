/*
 * Scroller cell that shows one LevelData's text and, when clicked, enters the scene with id 2
 * through the injected Kernel.
 */
using Zaltanix.Frameworks.MVC;
using TMPro;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using Zenject;
using zaltanix.corebase;
using zaltanix.kernel;

namespace zaltanix.game.ui
{
    public class LevelCellView : View<LevelData>, IEnhancedScrollerCellView
    {
        /// <summary>
        /// These properties are the state IEnhancedScrollerCellView requires; this class does not
        /// read them itself.
        /// </summary>
        public string cellIdentifier { get; set; }
        public int cellIndex { get; set; }
        public int dataIndex { get; set; }
        public bool active { get; set; }
        public TextMeshProUGUI text;
        
        [Inject]
        private Kernel _kernel;

        protected override void Show(LevelData model)
        {
            text.text = model.text;
        }
        
        public void OnCellViewClick()
        {
            SceneModel sceneModel = _kernel.settings.GetSceneById(2);
            // Null is typed as LoadingScreen so the call binds to the overload that takes one; no
            // loading screen object is passed.
            _kernel.EnterScene(sceneModel, (LoadingScreen)null);
        }
        
        public void RefreshCellView()
        {
            
        }
    }
}
