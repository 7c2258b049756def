/*
 * Defines two message bus event payloads: one carries a newly built generator controller, the
 * other a generator model and the index of its changed product. Each field is readonly and set
 * once in the constructor.
 */
using Zaltanix.IdleMarket.Generators;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events {
	public class ShopBuildEvent : IMessageBusEvent {
		public readonly GeneratorController Generator;

		public ShopBuildEvent(GeneratorController generator) {
			Generator = generator;
		}
	}

	public class ShopProductChangedEvent : IMessageBusEvent {
		public readonly GeneratorModel generator;
		public readonly int productIndex;

		public ShopProductChangedEvent(GeneratorModel generator, int productIndex) {
			this.generator = generator;
			this.productIndex = productIndex;
		}
	}
}
