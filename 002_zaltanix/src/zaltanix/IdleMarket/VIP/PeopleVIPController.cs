/*
 * Person controller for VIP customers that marks its model as VIP and keeps the typed
 * PeopleVIPView; SpawnClient shows the person through the view and then enters VIP_PATH status.
 */
using System;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltanix.IdleMarket.VIP
{
    public class PeopleVIPController : PeopleController
    {
        public PeopleVIPView view { get; private set; }
        public bool IsOnVIPZone => view.IsOnVIPZone;

        public PeopleVIPController(
            MarketSystem marketSystem,
            PeopleModel model,
            PeopleVIPView view,
            PeopleSystem peopleSystem,
            VIPSystem vipSystem) : base(marketSystem, model, view, peopleSystem, vipSystem)
        {
            // The model is flagged VIP whatever value it arrived with.
            model.isVIP = true;
            this.view = view;
        }

        public void GoToVIPZone(System.Action onFinished = null)
        {
        }

        public void SpawnClient()
        {
            view.SpawnPerson();
            EnterStatus(PeopleModel.eStatus.VIP_PATH);
        }

    }
}
