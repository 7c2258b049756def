/*
 * Serializable inspector block that shows one price for an item. It shows the diamond widget when
 * priceInDiamond is positive, or otherwise the RMB widget when priceInRMB is positive. Every
 * object and text reference is null-checked, so unassigned ones are skipped.
 */
using TMPro;
using UnityEngine;

[System.Serializable]
public class PayConfig
{
    [Header("钻石")] [SerializeField] private GameObject diamondObj;
    [SerializeField] private TextMeshProUGUI diamondPriceTxt;
    [Header("人民币")] [SerializeField] private GameObject rmbObj;
    [SerializeField] private TextMeshProUGUI rmbPriceTxt;

    public void SetPay(UPayItem item)
    {
        // A null item hides both widgets.
        if (item == null)
        {
            if (rmbObj != null)
            {
                rmbObj.SetActive(false);
            }

            if (diamondObj != null)
            {
                diamondObj.SetActive(false);
            }

            return;
        }

        // The diamond price wins when both prices are set. If neither is above zero, no branch
        // runs and the widgets keep their previous state.
        if (item.priceInDiamond > 0)
        {
            if (rmbObj != null)
            {
                rmbObj.SetActive(false);
            }

            if (diamondObj != null)
            {
                diamondObj.SetActive(true);
                if (diamondPriceTxt != null)
                {
                    diamondPriceTxt.text = item.priceInDiamond.ToString();
                }
            }
        }
        else if (item.priceInRMB > 0)
        {
            if (diamondObj != null)
            {
                diamondObj.SetActive(false);
            }

            if (rmbObj != null)
            {
                rmbObj.SetActive(true);
                if (rmbPriceTxt != null)
                {
                    // For example, priceInDiamond 0 and priceInRMB 6 reach this line; the text
                    // comes from PriceUtil.GetPrice, not the raw number.
                    rmbPriceTxt.text = PriceUtil.GetPrice(item);
                }
            }
        }
    }
}
