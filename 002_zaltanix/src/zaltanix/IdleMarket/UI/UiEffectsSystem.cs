/*
 * Plays reward effects on a UI canvas and credits the market once they finish. A world point is
 * turned into a canvas position measured from the canvas centre. A trail particle system is placed
 * there and tweened for one second to a target's position. Only after the trail arrives is
 * MarketSystem credited, the target effect played and a count sound played. Initialize must run
 * first: it caches the canvas rect and half-size that the conversion reads, and it hides both
 * trails until a sequence shows them.
 */
namespace Zaltanix.IdleMarket.UI {
    using Zaltanix.Core.Game.Audio;
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;
    using Zaltanix.IdleMarket.Market;
    using DG.Tweening;

    public class UiEffectsSystem : MonoBehaviour {
        [Header("References")]
        [SerializeField] private Canvas _uiCanvas;
        [SerializeField] private Camera _worldCamera;

        [Header("Particles")]
        [SerializeField, DortanorInspectorLabel("货币爆炸特效")] private ParticleSystem _gemsExplosion;
        [SerializeField, DortanorInspectorLabel("货币拖尾特效")] private ParticleSystem _gemsTrail;
        [SerializeField, DortanorInspectorLabel("货币特效结束点")] private ParticleSystem _gemsTarget;

        [SerializeField, DortanorInspectorLabel("收益爆炸特效")] private ParticleSystem _moneyExplosion;
        [SerializeField, DortanorInspectorLabel("收益拖尾特效")] private ParticleSystem _moneyTrail;
        [SerializeField, DortanorInspectorLabel("收益特效结束点")] private ParticleSystem _moneyTarget;

        [Inject] private AudioSystem _audioSystem;
        [Inject] protected MarketSystem MarketSystem { get; private set; }

        private RectTransform _canvasRect;
        /// <summary>
        /// Half the canvas size, cached once in Initialize, so a later canvas resize is not picked
        /// up by ConvertWorldToCanvasPoint.
        /// </summary>
        private Vector2 _uiOffset;

        public void Initialize() {
            _canvasRect = _uiCanvas.GetComponent<RectTransform>();
            _uiOffset = new Vector2(_canvasRect.sizeDelta.x * 0.5f, _canvasRect.sizeDelta.y * 0.5f);


            _moneyTrail.gameObject.SetActive(false);
            _gemsTrail.gameObject.SetActive(false);
        }

        /// <summary>
        /// Relies on Initialize having run, since the conversion reads _canvasRect and _uiOffset.
        /// </summary>
        public void AddMoneyAnimated(double amount, Vector3 worldOrigin) {
            var originPoint = ConvertWorldToCanvasPoint(worldOrigin);

            AddMoneyAnimated(amount, originPoint);
        }

        public void AddMoneyAnimated(double amount, Vector2 uiPosition) {
            var rect = _moneyTrail.GetComponent<RectTransform>();

            Sequence s = DOTween.Sequence();
            // The id "UI" lets these sequences be found or killed as a group through DOTween's
            // id-based calls.
            s.SetId("UI");

            s.AppendCallback(() => {
                rect.anchoredPosition = uiPosition;
                _moneyTrail.gameObject.SetActive(true);
                _moneyTrail.Play();
            });

            // The end point is read when this method is called, not when the tween starts. Its z
            // is replaced with this component's z so the trail keeps this object's depth.
            var terminus = _moneyTarget.transform.position;
            terminus.z = transform.position.z;
            s.Append(_moneyTrail.transform.DOMove(terminus, 1));
            // Money is credited only after the one-second move, so a sequence killed before then
            // never adds the amount.
            s.AppendCallback(() => MarketSystem.AddMoneyAmount(amount));
            // OnComplete applies to the whole sequence, so the end sound follows this last
            // callback.
            s.AppendCallback(() => {
                _moneyTarget.Play();
                _moneyTrail.gameObject.SetActive(false);
            }).OnComplete(PlayEndSound);
        }

        public void AddGemsAnimated(int amount, Vector3 worldOrigin) {
            var originPoint = ConvertWorldToCanvasPoint(worldOrigin);

            AddGemsAnimated(amount, originPoint);
        }

        public void AddGemsAnimated(int amount, Vector2 uiPosition) {
            var rect = _gemsTrail.GetComponent<RectTransform>();
            
            Sequence s = DOTween.Sequence();
            s.SetId("UI");

            s.AppendCallback(() => {
                MarketSystem.SpendGems(amount);
                rect.anchoredPosition = uiPosition;
                _gemsTrail.gameObject.SetActive(true);
                _gemsTrail.Play();
            });
            var terminus = _gemsTarget.transform.position;
            terminus.z = transform.position.z;
            s.Append(_gemsTrail.transform.DOMove(terminus, 1));
            // As with money, AddGems runs only once the trail has reached the target.
            s.AppendCallback(() => {
                MarketSystem.AddGems(amount);
                _gemsTarget.Play();
                _gemsTrail.gameObject.SetActive(false);
            }).OnComplete(PlayEndSound);
        }

        /// <summary>
        /// Both explosion methods play the same win sound alongside their burst, with no market
        /// change.
        /// </summary>
        public void ShowGemsExplosion() {
            _audioSystem.Play("ui_win_resource");
            _gemsExplosion.Play();
        }

        public void ShowMoneyExplosion() {
            _audioSystem.Play("ui_win_resource");
            _moneyExplosion.Play();
        }

        /// <summary>
        /// Viewport coordinates run from 0 to 1, starting at the bottom-left. Scaling by the canvas
        /// size and subtracting half of it gives an offset from the centre. On a 1920x1080 canvas,
        /// viewport (0.25, 0.5) becomes (480, 540) minus (960, 540), which is (-480, 0).
        /// </summary>
        private Vector2 ConvertWorldToCanvasPoint(Vector3 worldPoint) {
            var vpPoint = _worldCamera.WorldToViewportPoint(worldPoint);

            var canvasPosition = new Vector2(vpPoint.x*_canvasRect.sizeDelta.x, vpPoint.y*_canvasRect.sizeDelta.y);
            return canvasPosition-_uiOffset;
        }

        private void PlayEndSound() {
            _audioSystem.Play("ui_count_resource");
        }
    }
}
