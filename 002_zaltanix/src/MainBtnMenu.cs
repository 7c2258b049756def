/*
 * Drives the bottom navigation bar. Each of five buttons asks the injected UISystem to show or
 * hide a menu and moves a shared highlight image under itself, and the bar slides off-screen and
 * back. A selected-button index blocks repeat presses of the same entry, and a flag blocks every
 * press while the slide-out tween runs. After each slide the bar is reparented to the current
 * menu, or to the main menu when none is open.
 */
using UnityEngine;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.OfficeManager;
using Zaltanix.IdleMarket.UI;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 菜单管理 挂载于 ==> MainBtnMenu
/// </summary>
public class MainBtnMenu : MonoBehaviour
{
    private static MainBtnMenu _intance;
    public static MainBtnMenu Instance { get => _intance; }
    [Zenject.Inject] protected UISystem _uiSystem;
    [DortanorInspectorLabel("下方选定高亮框")] public Image _btnChooseBG;
    [SerializeField][DortanorInspectorLabel("双倍收益按钮")] private MarketButton _multiplyButton;
    [SerializeField][DortanorInspectorLabel("增益升级按钮")] private MarketButton _toolsButton;
    [SerializeField][DortanorInspectorLabel("营销按钮")] private MarketButton _managementButton;
    [SerializeField][DortanorInspectorLabel("主战舰按钮")] private MarketButton _mainShopBtn;
    [SerializeField][DortanorInspectorLabel("商店按钮")] private MarketButton _shopButton;
    /// <summary>
    /// Zero means nothing picked yet; 1 to 5 stand for main ship, shop, tools, multiplier and
    /// marketing. A handler does nothing when its own number is already current.
    /// </summary>
    private int curMenuIndex = 0;
    private int oldMenuIndex = 0;
    private float endPosY = 0;
    private float mainStartPosY = 0;
    private float otherStartPosY = 0;
    /// <summary>
    /// False from the start of a slide until its 0.6 s move ends; each click handler checks it, so
    /// presses during the animation are dropped.
    /// </summary>
    private bool isCanChange = false;
    public bool IsChange => isCanChange;
    private void Awake()
    {
        DortanorLog.Log("添加按钮监听", _mainShopBtn == null);
        _intance = this;
        isCanChange = true;

        _mainShopBtn.onClick.AddListener(OnMainShopButtonClick);

        _shopButton.onClick.AddListener(OnShopButtonClick);

        _toolsButton.onClick.AddListener(OnToolsButtonClick);

        _multiplyButton.onClick.AddListener(OnMultiplyButtonClick);

        _managementButton.onClick.AddListener(OnManagementButtonClicked);
        // Scales offsets by aspect against 16:9 portrait: at 1080x1920 f1 is 0.5625 * 1.778 = 1.0,
        // giving endPosY -1200 and mainStartPosY -960; at 1080x2340 f1 is about 1.219, giving
        // -1462.5 and -1170.
        float f1 = 9.0f / 16.0f * ((float)Screen.height / (float)Screen.width);
        endPosY = f1 * -1200;
        mainStartPosY = -960 * f1;
        // Without a notch, non-main menus rest 40 units lower: -1000 against -960 at 16:9.
        otherStartPosY = mainStartPosY - (MenusBackgroundController.HasNotch ? 0 : 40);
    }
    private void Start()
    {

    }
    private void Update()
    {

    }
    /// <summary>
    /// 键盘返回按下
    /// </summary>
    public void KeyBackFun() => OnMainShopButtonClick();
    // 主战舰按钮
    private void OnMainShopButtonClick()
    {
        if (isCanChange && curMenuIndex != 1)
        {
            curMenuIndex = 1;
            RefeshChooseBG(_mainShopBtn.transform, Vector3.zero);
            _uiSystem.HideCurrentMenu(null);
        }
    }
    // 商店按钮
    private void OnShopButtonClick()
    {
        if (isCanChange && curMenuIndex != 2)
        {
            curMenuIndex = 2;
            RefeshChooseBG(_shopButton.transform, Vector3.zero);
            _uiSystem.ShowShopMenu(true);
        }
    }
    // 升级按钮
    private void OnToolsButtonClick()
    {
        if (isCanChange && curMenuIndex != 3)
        {
            curMenuIndex = 3;
            RefeshChooseBG(_toolsButton.transform, Vector3.zero);
            _uiSystem.ShowPremiumResearchesMenu(true);
        }
    }
    // 双倍收益
    private void OnMultiplyButtonClick()
    {
        if (isCanChange && curMenuIndex != 4)
        {
            curMenuIndex = 4;
            RefeshChooseBG(_multiplyButton.transform, new Vector3(26, 8, 0));
            _uiSystem.ShowMultiplierMenu(true);
        }
    }
    // 营销
    private void OnManagementButtonClicked()
    {
        if (isCanChange && curMenuIndex != 5)
        {
            curMenuIndex = 5;
            RefeshChooseBG(_managementButton.transform, Vector3.zero);
            _uiSystem.ShowOfficeManagerMenu(OfficeManagerMenu.Tab.Marketing, true);
        }
    }
    /// <summary>
    /// 刷新底部选定框
    /// </summary>
    /// <param name="par"></param>
    /// <param name="localPos"></param>
    private void RefeshChooseBG(Transform par, Vector3 localPos)
    {
        // The highlight is first put under the pressed button as its first sibling, so it draws
        // behind the button's other children, and enlarged by half.
        isCanChange = false;
        (_btnChooseBG).transform.SetParent(par);
        (_btnChooseBG).transform.SetAsFirstSibling();
        (_btnChooseBG).transform.localPosition = localPos;
        (_btnChooseBG).transform.localScale = Vector3.one * 1.5f;
        if (_uiSystem.CurrentMenu != null)
        {
            DortanorLog.Log("刷新下方高亮选定框显示1", _uiSystem.CurrentMenu.name);
        }
        // Input comes back, and CurrentMenu is read, only after the 0.6 s slide to endPosY; by
        // then the caller's show or hide call has already run, and its result picks the parent and
        // the 0.2 s return height.
        transform.DOLocalMoveY(endPosY, 0.6f).OnComplete(() =>
        {
            isCanChange = true;
            if (_uiSystem.CurrentMenu != null)
            {
                DortanorLog.Log("刷新下方高亮选定框显示2", _uiSystem.CurrentMenu.name);
                // SetParent keeps world position by default, so only the following local Y tween
                // moves the bar.
                transform.SetParent(_uiSystem.CurrentMenu.transform);
                transform.DOLocalMoveY(otherStartPosY, 0.2f);
            }
            else
            {
                transform.SetParent(_uiSystem.GetMainMenu().transform);
                transform.DOLocalMoveY(mainStartPosY, 0.2f);
            }
        });
    }
}
