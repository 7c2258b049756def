/*
 * Animation-event relay: OnDownEnd calls specialT.AniEvent(true), and OnFlyEnd calls it with
 * false.
 */
using Zaltanix.IdleMarket.Boosters.Bus;
using UnityEngine;

public class SpecialAniEvent : MonoBehaviour
{
    [SerializeField]
    [DortanorInspectorLabel("特殊交通工具")]
    private BusBoosterView specialT;

    public void OnDownEnd()
    {
        specialT.AniEvent(true);
    }

    public void OnFlyEnd()
    {
        specialT.AniEvent(false);
    }
}
