/*
 * Currency buttons that Start destroys unless LogControl.Instance.isOpenGold is set.
 */
using Zaltanix.IdleMarket.Market;
using UnityEngine;
using Zenject;

public class GoldButton : MonoBehaviour
{
    [Inject]
    MarketSystem MarketSystem;
    void Start()
    {
        if (LogControl.Instance.isOpenGold)
            return;

        Destroy(gameObject);
    }
    public void OnAddMoneyDouble()
    {
        // Adds 100 times the current money, so 50 becomes 5,050.
        MarketSystem.AddMoneyAmount(MarketSystem.GetMoney() * 100);
    }

    public void OnAddDiamondDouble()
    {
        DataManager.AddCount(1, 100);
    }
}
