/*
 * A serializable UnityEvent that passes a MarketMenu to its listeners.
 */
using System;
using UnityEngine.Events;

namespace Zaltanix.IdleMarket.UI
{
  [Serializable] public class MenuEvent : UnityEvent<MarketMenu> { }
}
