/*
 * Implements UDataSupport, the interface the SDK layer queries for item counts, levels, names and
 * game progress. The constructor registers the object as UDataSupport.Instance. Coins are read
 * from and written to the market's money through a MarketSystem found in the scene, while diamonds
 * and other counts and levels use DataManager's stored values. The game level comes from the
 * market model's evolution, reached through the Zenject SceneContext, as evolution + 1. Currency
 * confirmations are forwarded to an assignable delegate.
 */
using Zaltanix.IdleMarket;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zenject;

// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/Utilities/DataSupport.cs

// 插入自定义文本码
//#BEGINCODE#
public class DataSupport : UDataSupport
{

    /// <summary>
    /// For coins, the money value is clamped to int.MaxValue before the cast, so a larger balance
    /// reads as int.MaxValue. Other ids read DataManager's stored count, which is 0 if never set.
    /// </summary>
    public override int GetItemCount(int itemId)
    {
        // Coins are the market's money.
        if (itemId == DataID.COIN)
            return (int)System.Math.Min(Market.GetMoney(), int.MaxValue);
        return DataManager.GetCount(itemId);
    }

    /// <summary>
    /// For coins, the call is refused when money is below the amount; otherwise the amount is
    /// subtracted directly from the market model's money field. Other ids go to
    /// DataManager.UseCount, which deducts only when enough is stored.
    /// </summary>
    public override bool UseItemCount(int itemId, int useCount)
    {
        if (itemId == DataID.COIN)
        {
            if (Market.GetMoney() < useCount)
                return false;
            Market.GetModel().money -= useCount;
            return true;
        }
        return DataManager.UseCount(itemId, useCount);
    }

    public override void AddItemCount(int itemId, int addCount)
    {
        DortanorLog.Log("添加物品数量", itemId, addCount);
        // Only DIAMOND and COIN are handled. Any other id is logged and otherwise ignored.
        switch (itemId)
        {
            case DataID.DIAMOND:
                DataManager.AddCount(itemId, addCount);
                break;
            case DataID.COIN:
                Market.AddMoneyAmount(addCount);
                break;
           
        }
    }

    /// <summary>
    /// 获取道具当前等级
    /// </summary>
    /// <returns></returns>
    public override int GetItemLevel(int itemId)
    {
        return DataManager.GetLevel(itemId);
    }

    public override string GetItemName(int itemId)
    {
        // The row for itemId must be a UDataItem. The explicit cast throws if the row has another
        // type.
        return Language.Get(((UDataItem)UDataManager.GetValueById(itemId)).describe);
    }

    /// <summary>
    /// 当前的关卡
    /// </summary>
    public override int CurrentGameLevel
    {
        get
        {
            // The scene's SceneContext is looked up on every read. With no market model the level
            // reads as 1; otherwise evolution 0 is level 1, evolution 1 is level 2, and so on.
            var marketModel = GameObject.FindObjectOfType<SceneContext>().Container.Resolve<GameplaySystem>().GetMarketModel();
            if (marketModel == null)
                return 1;

            return marketModel.evolution + 1;
        }

    }

    /// <summary>
    /// 关卡是否正在进行
    /// </summary>
    public override bool IsGaming
    {
        get
        {
            // True only while the active scene is the one at build index 1.
            return SceneManager.GetActiveScene().buildIndex == 1;
        }
    }

    /// <summary>
    /// 已经通过的关卡
    /// </summary>
    public override int PassedGameLevel
    {
        get
        {
            // Reports the same value as CurrentGameLevel.
            return this.CurrentGameLevel;
        }
    }

    /// <summary>
    /// 解锁关卡
    /// </summary>
    /// <param name="levelTo"></param>
     public override void OpenLevel(int levelTo)
    {
        
        if (levelTo <= 0)
            return;
            var container = GameObject.FindObjectOfType<SceneContext>().Container;
            var marketModel = container.Resolve<GameplaySystem>().GetMarketModel();
            if (marketModel == null)
                return;
            var maxEvolutionCount = container.Resolve<MarketGameStaticModel>().EvolutionCounts;
            
            // levelTo counts from 1 and is capped at EvolutionCounts before becoming an evolution
            // index, so levelTo 5 with 3 evolutions gives 2. The model only moves forward: an
            // equal or higher evolution is left alone, and readyToEvolve is set only when the
            // evolution changes.
            var TargetEvolution = Mathf.Min(levelTo, maxEvolutionCount) - 1;
            if (marketModel.evolution >= TargetEvolution)
            return;
        marketModel.evolution = TargetEvolution;
        marketModel.readyToEvolve = true;
    }
    MarketSystem MarketSystem;
    /// <summary>
    /// MarketSystem is found with FindObjectOfType, so it is a Unity object. A destroyed instance
    /// therefore compares equal to null, and the property looks up the scene again.
    /// </summary>
    MarketSystem Market => MarketSystem != null ? MarketSystem : MarketSystem = GameObject.FindObjectOfType<MarketSystem>();

    public delegate void callback_confirm(int itemId, int count, int chargeId, float moeny, string message, System.Action<bool> callback);
    public callback_confirm callback;

    /// <summary>
    /// If no handler is assigned, nothing is shown and callback is never invoked.
    /// </summary>
    public override void ShowCurrencyConfirmDialog(int itemId, int count, int chargeId, float moeny, string message, System.Action<bool> callback)
    {
        if (this.callback != null)
        {
            this.callback(itemId, count, chargeId, moeny, message, callback);
        }
    }

    public override void UpgradeItemLevel(int itemId, int levelUp)
    {
        
        // levelUp is a target level, not a delta, and levels only rise. A stored level above
        // levelUp is kept; otherwise levelUp becomes the stored level.
        if (DataManager.GetLevel(itemId) > levelUp)
            return;

        DataManager.SetLevel(itemId, levelUp );
    }

    public override string GetPakcageData()
    {
        return "";
    }

    public DataSupport()
    {
        // Creating the object is enough to make it the active UDataSupport. If no MarketSystem
        // exists yet, the Market property searches again on first use.
        UDataSupport.Instance = this;
        MarketSystem = GameObject.FindObjectOfType<MarketSystem>();
    }
}
