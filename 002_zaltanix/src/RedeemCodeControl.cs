/*
 * Handles two input fields. One sends a redeem code to the SDK, and the other adds a typed number
 * directly to MarketSystem's money. Both paths end by showing a localized tip.
 */
using Zaltanix.IdleMarket.Market;
using TMPro;
using UnityEngine;
using Zenject;



public class RedeemCodeControl : MonoBehaviour
{
    public TMP_InputField txt;//兑换码
    public TMP_InputField tokenTxt;

    [Inject] private MarketSystem _marketSystm;

    public void OnClickCode()
    {
        string temp = txt.text;
        DortanorLog.Log("OnClickCode",temp);
        // Empty text shows UI_CODE_ENTER and sends no request. Otherwise the result arrives later
        // in the callback, which logs cdValue and picks the success or failure tip from isSuccess.
        if (!string.IsNullOrEmpty(temp))
        {
            USDKUtils.UCommon.GetCDKeyData(temp, (isSuccess, cdValue) =>
            {
                DortanorLog.Log("兑换码回调", isSuccess, cdValue, temp);
                if (isSuccess)
                {
                    TipUtil.Show("UI_CodeSuccess");
                }
                else
                {
                    TipUtil.Show("UI_CodeFailure");
                }
            });
        }
        else
        {
            TipUtil.Show("UI_CODE_ENTER");
        }
    }
        
    public void GetToken()
    {
        if (!string.IsNullOrEmpty(tokenTxt.text))
        {
            double count = 0;
            // TryParse follows the current culture. For example, "250" adds 250 and clears the
            // field, while "abc" shows UI_ParseError and leaves the text in place.
            if (double.TryParse(tokenTxt.text, out count))
            {
                tokenTxt.text = "";
                _marketSystm.AddMoneyAmount(count);
                TipUtil.Show("UI_CodeSuccess");
            }
            else
            {
                TipUtil.Show("UI_ParseError");
            }
        }
        else
        {
            TipUtil.Show("UI_InputEmpty");
        }
    }
}
