/*
 * Bridges purchase requests to the platform. UPaymentSDK starts a charge, notifies
 * UPayment.onPayTriggerEvent, remembers the charge id, and hands the outcome to
 * UJavaInterface.handleResult as a numeric string. In the Unity editor, the outcome comes from a
 * test confirm dialog or an immediate testSuccess call, and the card, special-user, gift and
 * monthly flags are read from USDKLinker inspector toggles. On Android the charge goes through
 * GMGSDK.DoCharge, and outside the editor most flags are fixed or driven by server parameters.
 */
using UnityEngine;
using System;
namespace UTools
{
    /// <summary>
    /// Numeric result codes; handleResult receives some of these as strings, such as 1 for success
    /// and 4 for a cancel from the editor dialog.
    /// </summary>
    class UPaymentResultCode
    {
        public const int PAYMENT_SUCCESS = 1;
        public const int PAYMENT_FAILED = 2;
        public const int PAYMENT_NORESULT = -1;
        public const int PAYMENT_CANCEL = -9;
        public const int PAYMENT_OPERATORE_CANCEL = 4;
    }
    public class UPaymentSDK : MonoBehaviour
    {
        /// <summary>
        /// Editor test switches read live from the USDKLinker inspector fields, so a USDKLinker
        /// must be reachable whenever they are read.
        /// </summary>
        internal bool mIsCTCardPC
        {
            get
            {
                return USDKLinker.Instance.mIsCTCardPC;
            }
        }
        internal bool mIsCMUserPC
        {
            get
            {
                return USDKLinker.Instance.mIsCMUserPC;
            }
        }
        internal bool mIsCUCardPC
        {
            get
            {
                return USDKLinker.Instance.mIsCUCardPC;
            }
        }
        internal bool mIsSpecialUserPC
        {
            get
            {
                return USDKLinker.Instance.mIsSpecialUserPC;
            }
        }
        internal bool mNeedShowSmallGiftPushPC
        {
            get
            {
                return USDKLinker.Instance.mNeedShowSmallGiftPushPC;
            }
        }
        internal bool useTestPayConfirmPC
        {
            get
            {
                return USDKLinker.Instance.useTestPayConfirmPC;
            }
        }

        internal bool mIsMonthlyStatusPC
        {
            get
            {
                return USDKLinker.Instance.mIsMonthlyStatusPC;
            }
        }

        /// <summary>
        /// Charge id of the most recent startPayment or StartLargePayment call; -1 until one
        /// happens.
        /// </summary>
        internal int curChargeId = -1;

        internal void initPaymentSDK()
        {

        }

        /// <summary>
        /// 初始化运营商认证
        /// </summary>
        internal void InitOperator() { }

        /// 设置联机模式为开启
        internal void SetMobileNet(bool isOpen) { }

        /// <summary>
        /// The trigger event fires before any platform work, and curChargeId is set before a result
        /// callback can run, so handlers see the id being paid.
        /// </summary>
        internal void startPayment(int _chargeIndex)
        {
            if (UPayment.onPayTriggerEvent != null)
            {
                UPayment.onPayTriggerEvent(true, _chargeIndex);
            }

            curChargeId = _chargeIndex;
            if (Application.isEditor)
            {
                if (useTestPayConfirmPC)
                {
                    UTestPayConfirm.Show("是否确认购买计费点:" + _chargeIndex
                , (result) =>
                {
                    // The dialog's yes maps to 1 and no maps to 4, matching PAYMENT_SUCCESS and
                    // PAYMENT_OPERATORE_CANCEL.
                    string temp = (result ? 1 : 4) + "";
                    UJavaInterface.self.handleResult(temp);
                });
                }
                else
                {
                    UJavaInterface.self.testSuccess(_chargeIndex);
                }
            }
            else
            {
                // Outside the editor, platforms other than Android get only the event and the
                // recorded curChargeId.
                if (Application.platform == RuntimePlatform.Android)
                {
                    ULogData logData = UPayment.Instance.mCurLogData;
                    // Without a current log record, a default one for 购买物品 with -1 ids is used so
                    // DoCharge still receives a type, item id and page name.
                    if (logData == null) logData = ULogData.Get(UPayReason.购买物品, -1, -1, -1);
                    float money = UPaymentConfigManager.GetCharge(_chargeIndex).money;
                    GMGSDK.DoCharge(_chargeIndex, logData.type == 1, logData.forItemId, logData.pageName, (buyResult) =>
                    {
                        // Android reports failure as 0, not the editor dialog's 4.
                        string temp = (buyResult ? 1 : 0) + "";
                        UJavaInterface.self.handleResult(temp);
                    });
                }
            }
        }
        /// <summary>
        /// 游戏退出
        /// </summary>
        internal void exitGame()
        {
            GMGSDK.ExitGame();
        }

        /// <summary>
        /// 是否有更多游戏
        /// </summary>
        /// <returns></returns>
        internal bool HaveMoreGame()
        {
            try
            {
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// 显示更多游戏
        /// </summary>
        internal void StartMoreGame()
        {

        }

        /// <summary>
        /// 音乐是否开启
        /// </summary>
        /// <returns></returns>
        internal bool IsMusicOpen()
        {
            return true;
        }

        /// <summary>
        /// 关于
        /// </summary>
        /// <returns></returns>
        internal string GetAbout()
        {
            return GMGSDK.user.getAbout();
        }

        /// <summary>
        /// 帮助
        /// </summary>
        /// <returns></returns>
        internal string GetHelp()
        {
            return GMGSDK.user.getHelp();
        }

        /// <summary>
        /// 是否电信卡
        /// </summary>
        internal bool IsCTCard
        {
            // Outside the editor this is always false.
            get
            {
                if (Application.isEditor)
                {
                    return mIsCTCardPC;
                }

                return false;
            }
        }
        /// <summary>
        /// 是否移动卡
        /// </summary>
        /// <returns></returns>
        internal bool IsCMCard
        {
            get
            {
                if (Application.isEditor)
                {
                    return mIsCMUserPC;
                }

                return false;
            }
        }
        /// <summary>
        /// 是否联通卡
        /// </summary>
        internal bool IsCUCard
        {
            get
            {
                if (Application.isEditor)
                {
                    return mIsCUCardPC;
                }
                else
                {
                    // Outside the editor the answer depends on the stored phone card symbol
                    // equalling CU.
                    return GetPhoneCardSymbol() == "CU";
                }
            }
        }
        private string phoneCardSymbl;

        private string GetPhoneCardSymbol()
        {
            return phoneCardSymbl;
        }

        /// <summary>
        /// Only raises the trigger event and records the charge id.
        /// </summary>
        internal void StartLargePayment(int chargeId, string channel = "CHANNEL")
        {
            if (UPayment.onPayTriggerEvent != null)
            {
                UPayment.onPayTriggerEvent(true, chargeId);
            }

            curChargeId = chargeId;
        }

        internal bool HasLargeCharge()
        {

            if (Application.isEditor)
            {
                return true;
            }

            return false;
        }
        private string _bwcCode = "";

        /// <summary>
        /// Caches the code lazily; in the editor it returns 0 without caching, elsewhere it caches
        /// 0 on the first read.
        /// </summary>
        public string BwcCode
        {
            get
            {
                if (!string.IsNullOrEmpty(_bwcCode))
                {
                    return _bwcCode;
                }
                if (Application.isEditor)
                {
                    return "0";
                }
                _bwcCode = "0";
                return _bwcCode;
            }
        }
        /// <summary>
        /// Checked in order: UPayment.keepSpecialFunc, then the SpecialControl server parameter
        /// (true when absent), then the editor toggle or a BwcCode equal to 1 after trimming.
        /// </summary>
        internal bool IsSpecialUser
        {
            get
            {
                if (!UPayment.keepSpecialFunc) return false;

                bool specialNoEffect = !USDKUtils.UServerData.GetServerParamB("SpecialControl", true);
                if (specialNoEffect) return false;

                if (Application.isEditor)
                {
                    return mIsSpecialUserPC;
                }
                return BwcCode.Trim() == "1";
            }
        }

        /// <summary>
        /// True only when special functions are kept, the issamllpaypush server parameter is on
        /// (off when absent) and the player has paid nothing so far; the editor then defers to its
        /// toggle.
        /// </summary>
        public bool NeedShowSmallGiftPush
        {
            get
            {
                if (!UPayment.keepSpecialFunc) return false;

                if (!USDKUtils.UServerData.GetServerParamB("issamllpaypush", false)) return false;

                if (USDKUtils.UPay.TotalPay > 0) return false;

                if (Application.isEditor)
                {
                    return mNeedShowSmallGiftPushPC;
                }

                return true;
            }
        }

        /// <summary>
        /// Outside the editor this is always false.
        /// </summary>
        internal bool MonthlyStatus
        {
            get
            {
                if (Application.isEditor)
                {
                    return mIsMonthlyStatusPC;
                }
                return false;
            }
        }

    }

    /// <summary>
    /// Pairs a UPayResultCode with a message.
    /// </summary>
    public class UPayResult
    {
        public UPayResultCode code;
        public string message;
    }
}
