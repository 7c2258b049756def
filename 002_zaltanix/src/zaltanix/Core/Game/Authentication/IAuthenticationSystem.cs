namespace Zaltanix.Core.Game.Authentication
{
    /// <summary>
    /// The player's sign-in with the device's social network, whose user id the game server links
    /// to the player.
    /// </summary>
    public interface IAuthenticationSystem
    {
        string SocialNetworkName { get; }
        bool IsAuthenticated();
        string GetUserId();
    }
}
