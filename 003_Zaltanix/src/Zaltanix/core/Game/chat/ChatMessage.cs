namespace zaltanix.core.game.chat
{
    /// <summary>
    /// A message of the chat.
    /// </summary>
    public class ChatMessage
    {
    }
}
