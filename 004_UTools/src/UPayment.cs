/*
 * Runs an in-app payment. StartPayment looks up the price config for an item and may ask the
 * player to confirm; StartBuyCharge then takes the single payment slot and either shows a
 * listener-driven gift or start dialog or calls UPaymentSDK directly. Native results arrive
 * through UJavaInterface in OnPayHandleResult, which updates stored pay totals and success counts,
 * grants the pending UPayItem reward, frees the slot, and notifies the caller's callback and
 * OnPayEvent subscribers such as ULogManager. isPaying, mPayCallback, mCurPayItem and mCurLogData
 * describe the one payment in flight and are shared by every path. Any path that sets isPaying
 * must end in OnPayHandleResult, directly or via OnCancel, or later payments are refused.
 */
using System;
using UnityEngine;
using UTools;
using UnityEngine.UI;

[RequireComponent(typeof(UPaymentSDK))]
public class UPayment : MonoBehaviour
{
    /// <summary>
    /// True only for app ids 307 and 342; it enables the confirm dialog and the listener flows
    /// below.
    /// </summary>
    public static bool keepSpecialFunc
    {
        get
        {
            int curAppId = UAldenia.Instance.appId;
            if (curAppId == 307) return true;
            if (curAppId == 342) return true;
            return false;
        }
    }

    private static UPayment _instance;
    internal static UPayment Instance
    {
        get
        {
            // Resolved lazily by searching the scene the first time it is read; paySDK is found
            // the same way if it is still unset.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<UPayment>();
                if (_instance.paySDK == null)
                {
                    _instance.paySDK = GameObject.FindObjectOfType<UPaymentSDK>();
                }
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    internal UPaymentSDK paySDK;

    /// <summary>
    /// Invoked in OnPayHandleResult only when a payment callback is set, and only after that
    /// callback has run.
    /// </summary>
    private Action<bool, int, float, ULogData> onPayEvent;
    internal event Action<bool, int, float, ULogData> OnPayEvent
    {
        add
        {
            onPayEvent += value;
        }

        remove
        {
            onPayEvent -= value;
        }
    }

    /// <summary>
    /// Fired with false and the charge id at the start of every result, before the outcome is
    /// processed.
    /// </summary>
    internal static Action<bool, int> onPayTriggerEvent;

    public static event Action<bool, int> OnPayTriggerEvent
    {
        add
        {
            onPayTriggerEvent += value;
        }

        remove
        {
            onPayTriggerEvent -= value;
        }
    }

    internal void SetPaymentListener(UOnStartPayListener listener)
    {
        mPayListener = listener;
    }
    // Use this for initialization
    void Start()
    {
        // Routes native payment results to OnPayHandleResult, which is the only place that frees
        // the payment slot.
        UJavaInterface.self.OnPayResultHandle += this.OnPayHandleResult;
    }

    internal float TotalPay
    {
        // Lifetime sum of successful charge amounts, persisted through UPlayerUtils.
        get { return UPlayerUtils.GetFloat("L_Pay_TotalPay", 0); }
        set { UPlayerUtils.Save("L_Pay_TotalPay", value); }
    }

    internal float TodayPay
    {
        get
        {
            DateTime current = DateTime.Now;
            // The key uses the local year, month and day without zero padding. Each day therefore
            // reads its own entry, and a new day starts at 0 without any explicit reset.
            string y_m_d = current.Year + "_" + current.Month + "_" + current.Day;
            return UPlayerUtils.GetFloat("L_Pay_TodayPay_" + y_m_d, 0);
        }
        set
        {
            DateTime current = DateTime.Now;
            string y_m_d = current.Year + "_" + current.Month + "_" + current.Day;
            UPlayerUtils.Save("L_Pay_TodayPay_" + y_m_d, value);
        }
    }

    internal bool IsCanPay
    {
        // Reset only in the finally block of OnPayHandleResult.
        get { return !isPaying; }
    }

    bool isPaying = false;

    Action<UPayResult, int, int> mPayCallback = null;
    UPayItem mCurPayItem = null;

    internal ULogData mCurLogData = null;

    UOnStartPayListener mPayListener = null;
    internal void StartPayment(int itemId, int count, UDealPayReason reason, bool needCheckConfirm, Action<UPayResult, int, int> callback, ULogData logData)
    {
        Debug.Log("StartPayment : " + itemId + " , " + count + " , " + reason + " , " + needCheckConfirm);

        // A null result means no price exists for this item, count and reason combination.
        UPayItem item = UPaymentConfigManager.GetPayConfigItem(itemId, count, reason, false);
        if (item == null)
        {
            UPayResult pr = new UPayResult();
            pr.code = UPayResultCode.配置未找到;
            string itemName = UInnerDataManager.GetItemName(itemId);
            pr.message = "未找到{0}" + itemName + "{1}的价格配置信息";
            // The two placeholders are filled according to the reason: buying 3 gives 购买 and x3个.
            switch (reason)
            {
                case UDealPayReason.购买:
                    pr.message = string.Format(pr.message, "购买", "x" + count + "个");
                    break;
                case UDealPayReason.升级:
                    pr.message = string.Format(pr.message, "升级", "到" + count + "级");
                    break;
                case UDealPayReason.一键满级:
                    pr.message = string.Format(pr.message, "一键满级", "");
                    break;
            }
            if (callback != null)
            {
                // Failures before a payment starts report -1 for both ints.
                callback(pr, -1, -1);
            }
            return;
        }
        // Stored early so that a declined confirm dialog can still report through
        // OnPayHandleResult; StartBuyCharge sets it again.
        if (IsCanPay)
        {
            mPayCallback = callback;
        }

        if (keepSpecialFunc)
        {
            // The confirm dialog appears only for items 1 and 2, and only when the caller asks for
            // it, the SDK says the user is not special, and the server flag requires it.
            if (needCheckConfirm && !paySDK.IsSpecialUser && (itemId == 2 || itemId == 1)
                        && USDKUtils.UServerData.isNeedCurrencyConfirm)
            {
                string tips = string.Format("是否花费{0}元购买{1}{2}", item.priceInRMB, count, UInnerDataManager.GetItemName(itemId));
                UDataSupport.Instance.ShowCurrencyConfirmDialog(itemId, count, item.chargeId, item.priceInRMB, tips, (result) =>
                {
                    if (result)
                    {
                        StartBuyCharge(item.chargeId, callback, item, logData);
                    }
                    else
                    {
                        // Declining is reported with the 中断 code, which OnPayHandleResult treats
                        // as a failure because only code 1 counts as success. isPaying has not
                        // been set yet at this point.
                        OnPayHandleResult((int)UPayResultCode.中断, item.chargeId, -1);
                    }
                });
                return;
            }
        }
        StartBuyCharge(item.chargeId, callback, item, logData);
    }

    /// <summary>
    /// Takes the payment slot and starts the charge. The busy check comes before any state is
    /// touched, so a payment already in flight keeps its callback, item and log data.
    /// </summary>
    internal void StartBuyCharge(int chargeId, Action<UPayResult, int, int> callback, UPayItem payItem, ULogData logData)
    {
        if (!IsCanPay)
        {
            UPayResult pr = new UPayResult();
            pr.code = UPayResultCode.计费中;
            pr.message = "当前有其他计费点正在调用中，调用的计费点为：" + Instance.paySDK.curChargeId;
            if (callback != null)
            {
                callback(pr, -1, -1);
            }
            return;
        }
        // From here on the slot is taken; every branch below must lead either to OnPayHandleResult
        // or to paySDK.startPayment, whose result comes back there.
        isPaying = true;
        mCurPayItem = payItem;
        mCurLogData = logData;
        // Incomplete log data only produces a test-channel warning; the payment still proceeds.
        if (ULogData.IsNullOrEmpty(mCurLogData))
        {
            USDKUtils.LogOnTestChannel("当前次调用计费没有传递日志数据不规范，请检查输出LOG！！！");
        }

        mPayCallback = callback;

        if (UButton.current != null)
        {
            ULogPage page = UButton.current.GetComponentInParent<ULogPage>();
            // If no ULogPage sits above the pressed button, or its page id is outside 0..99, a tip
            // shows the top page id that will be reported instead.
            if (page == null || page.pageId > 99 || page.pageId < 0)
            {
                USDKUtils.ShowTipsOnTestChannel("当前触发计费点的UI上没有挂载ULogPage脚本,传给服务器的界面ID为：" + ULogPageManager.Instance.TopPageId);
            }
        }

        if (keepSpecialFunc && mPayListener != null)
        {
            UChargeItem charge = UPaymentConfigManager.GetCharge(chargeId);
            if (IsNeedShowChargeGiftUI(charge.isGift))
            {
                string desc = "点击即为二次确认,花费{0}元购买{1}";
                desc = string.Format(desc, charge.money, charge.desc);
                // OnShowGift returns whether a dialog was shown; the player's choice in that
                // dialog then either starts the SDK payment or cancels.
                if (mPayListener.OnShowGift(chargeId, charge.desc, desc, (result) =>
                {
                    if (result)
                    {
                        paySDK.startPayment(chargeId);

                    }
                    else
                    {
                        OnCancel((int)UPayResultCode.中断);
                    }
                }))
                {
                    //是否成功弹窗？如果没弹窗则直接走支付
                    return;
                }
            }
            else
            {
                // isGet means the listener already handed over the item, so it is reported as
                // success code 1 without calling the SDK; otherwise result chooses between paying
                // and cancelling.
                mPayListener.OnStart(chargeId, (result, isGet) =>
                {
                    if (isGet)
                    {
                        OnPayHandleResult(1, -1, -1);
                    }
                    else
                    {
                        if (result)
                        {
                            paySDK.startPayment(chargeId);
                        }
                        else
                        {
                            OnCancel((int)UPayResultCode.中断);
                        }
                    }
                });
                return;
            }
        }

        paySDK.startPayment(chargeId);
    }

    /// <summary>
    /// The gift UI is shown only for a non-gift charge, only to a special user, and only outside
    /// channels forced to validate the UI.
    /// </summary>
    internal bool IsNeedShowChargeGiftUI(bool isGiftCharge)
    {
        if (isGiftCharge) return false;
        if (!paySDK.IsSpecialUser) return false;
        if (UAldenia.Instance.IsForceValidateUIChannel) return false;//要验证界面效果
        return true;
    }

    void OnCancel(int code)
    {
        OnPayHandleResult(code, -1, -1);
    }
    private void SetPaySuccessTimes(int chargeId)
    {
        // Counts successes per charge under pay_success_times_ followed by the charge id; a third
        // success for charge 12 stores 3.
        int times = GetPaySuccessTimes(chargeId);
        times++;
        UPlayerUtils.Save("pay_success_times_" + chargeId, times);
    }
    internal int GetPaySuccessTimes(int chargeId)
    {
        return UPlayerUtils.GetInt("pay_success_times_" + chargeId, 0);
    }

    /// <summary>
    /// Takes the slot and stores the callback and log data like StartBuyCharge, but clears
    /// mCurPayItem, so a success on this path grants no UPayItem reward.
    /// </summary>
    internal void StartLargePayment(int chargeId, Action<UPayResult, int, int> onPayResult, ULogData logData, string channel)
    {
        if (!IsCanPay)
        {
            UPayResult pr = new UPayResult();
            pr.code = UPayResultCode.计费中;
            pr.message = "当前有其他计费点正在调用中，调用的计费点为：" + Instance.paySDK.curChargeId;
            if (onPayResult != null)
            {
                onPayResult(pr, -1, -1);
            }
            return;
        }
        isPaying = true;
        mCurPayItem = null;
        mCurLogData = logData;
        if (ULogData.IsNullOrEmpty(mCurLogData))
        {
            Debug.LogError("当前次调用计费没有传递日志数据不规范，请检查输出LOG！！！");
        }
        mPayCallback = onPayResult;
    }
    internal bool HasLargeCharge()
    {
        return paySDK.HasLargeCharge();
    }
    internal void OnPayHandleResult(int resultCode, int cid1, int _price)
    {
        // The charge id comes from paySDK.curChargeId rather than from the arguments.
        int chargeId = paySDK.curChargeId;

        float moneyValue = 0;
        if (onPayTriggerEvent != null)
        {
            onPayTriggerEvent(false, chargeId);
        }
        // Code 1 is success. For a charge costing 6, the lifetime and today's totals each grow by
        // 6, the charge's success count rises by one, and the pending item reward is granted.
        // Exceptions are swallowed so the finally block still runs.
        try
        {
            UChargeItem charge = UPaymentConfigManager.GetCharge(chargeId);
            if (charge != null)
                moneyValue = charge.money;
            Debug.Log("OnPayHandleResult___" + resultCode + "__" + chargeId + "_" + moneyValue);
            if (resultCode == 1)
            {
                TotalPay += moneyValue;
                TodayPay += moneyValue;
                SetPaySuccessTimes(chargeId);
                if (mCurPayItem != null)
                {
                    mCurPayItem.GiveReward();
                }
            }
        }
        catch
        {
        }
        finally
        {
            // Always runs, so the slot is freed whatever the outcome; the callback receives the
            // charge id and 4 as its two ints.
            isPaying = false;
            if (mPayCallback != null)
            {
                var cb = mPayCallback;
                UPayResult pr = new UPayResult();
                if (resultCode == 1)
                {
                    pr.code = UPayResultCode.计费成功;
                    pr.message = "计费点" + chargeId + "支付成功";
                }
                else
                {
                    pr.code = UPayResultCode.计费失败;
                    pr.message = "计费点" + chargeId + "支付失败";
                }

                cb(pr, chargeId, 4);
                // Subscribers such as ULogManager hear about the result only when a caller
                // callback existed, and they receive this payment's log data.
                if (onPayEvent != null)
                {
                    onPayEvent(resultCode == 1, chargeId, moneyValue, mCurLogData);
                }
            }
            // After a result with code 4 on a charge worth at least 1, the listener may show a
            // small gift offer if the SDK allows it.
            if (resultCode == 4 && moneyValue >= 1)
            {
                if (mPayListener != null && paySDK.NeedShowSmallGiftPush)
                {
                    mPayListener.ShowLittleChargeGift();
                }
            }
        }
    }
}
