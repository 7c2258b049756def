/*
 * Static configuration for one kind of marketing campaign: its cost factor, duration and
 * extra-people bonus.
 */
namespace Zaltanix.IdleMarket.Marketing
{
  using UnityEngine;
  
  public class MarketingStaticModel
  {
    public enum MarketingType
    {
      NEWSPAPER,
      RADIO,
      TV,
      SOCIAL,
      NONE
    }

    public MarketingType id;

    public float cost_factor;

    public int duration;

    public float extra_people;
  }
}
