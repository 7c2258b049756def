namespace zaltanix.core.game.chat
{
    /// <summary>
    /// The chat of the player's region.
    /// </summary>
    public class ChatController
    {
        public string chatRegion;
    }
}
