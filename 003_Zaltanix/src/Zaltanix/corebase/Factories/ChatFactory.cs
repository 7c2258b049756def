/*
 * Zenject factory that returns a new, empty ChatMessage on each Create call.
 */
using zaltanix.core.game.chat;
using Zenject;

namespace zaltanix.corebase.Factories
{
	public class ChatFactory : IFactory<ChatMessage>
	{
		public ChatMessage Create()
		{
			ChatMessage model = new ChatMessage();
			return model;
		}
	}
}
