namespace zaltanix.coreserver.friends
{
    /// <summary>
    /// Players the server suggests as friends.
    /// </summary>
    public class SuggestedFriendsModel
    {
    }
}
