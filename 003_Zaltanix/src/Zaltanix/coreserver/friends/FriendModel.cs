namespace zaltanix.coreserver.friends
{
    /// <summary>
    /// The player's friends, as the server sends them.
    /// </summary>
    public class FriendModel
    {
    }
}
