using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Saves
{
	/// <summary>
	/// Sent when a market starts from a new save: the first session or an evolution.
	/// </summary>
	public class SaveModelCreatedEvent : IMessageBusEvent
	{
		public readonly SaveModel model;

		public SaveModelCreatedEvent(SaveModel model)
		{
			this.model = model;
		}
	}
}
