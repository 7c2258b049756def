/*
 * PlayMaker state actions that let scripted flows act on the market through the injected
 * GameplaySystem, either by spawning clients at a point or by topping up the money balance. Each
 * action does its work once in OnEnter and then calls Finish.
 */
namespace Zaltanix.IdleMarket.Market
{
  using zaltanix.coreserver.controllers;
  using Zaltanix.IdleMarket.Marketing;
  using Zaltanix.IdleMarket.Model;
  using Zaltanix.IdleMarket.Tutorial;
  using HutongGames.PlayMaker;
  using UnityEngine;
  using Zenject;

  [ActionCategory("Zaltanix/Market")]
  public abstract class MarketAction : FsmStateAction
  {
    [Inject]
    protected GameplaySystem GameplaySystem { get; private set; }
  }

  public class CreatePeople : MarketAction
  {
    public FsmInt quantity;
    public FsmVector3 originPoint;

    public override void OnEnter()
    {
      // A quantity of zero or less creates no clients, and the action still finishes.
      for (int i = 0; i < quantity.Value; i++)
      {
        GameplaySystem.MarketSystem.PeopleSystem.CreateNormalClient().StartFromTutorial(originPoint.Value);
      }

      Finish();
    }
  }

  public class EnsureMinimumMoney : MarketAction
  {
    public FsmInt Money;

    public override void OnEnter()
    {
      double money = GameplaySystem.MarketSystem.GetMoney();

      // Only the shortfall is added. With Money 500 and a balance of 320, 180 is added. A balance
      // at or above the target is left unchanged.
      double missingAmount = (double)Money.Value - money;

      if (missingAmount > 0)
      {
        GameplaySystem.MarketSystem.AddMoneyAmount(missingAmount);
      }

      Finish();
    }
  }

  public class EnsureMinimumMoneyCampaign : MarketAction
  {
    public MarketingStaticModel.MarketingType Type;
    
    public override void OnEnter()
    {
      double money = GameplaySystem.MarketSystem.GetMoney();

      double campaignCost = GameplaySystem.MarketingSystem.GetCampaignCost(Type);

      double missingAmount = campaignCost - money;

      if (missingAmount > 0)
      {
        // Adds the shortfall plus 100, so the balance ends above the cost. For example, money 400
        // and cost 1000 give 700 added and a balance of 1100.
        GameplaySystem.MarketSystem.AddMoneyAmount(missingAmount + 100);
      }

      Finish();
    }
  }
}
