/*
 * MonoBehaviour holding a serialized gameplay system and injected market references; it defines no
 * methods of its own.
 */
using Zaltanix.IdleMarket.Model;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Market
{
	public class MarketSimulation : MonoBehaviour
	{
		[SerializeField] private GameplaySystem _gameplaySystem;
		
		[Inject] private MarketGameStaticModel _gameStaticModel;
		private MarketModel _marketModel;
		[Inject] private MarketSystem _marketSystem;
	}
}
