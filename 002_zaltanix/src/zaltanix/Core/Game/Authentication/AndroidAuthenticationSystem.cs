/*
 * IAuthenticationSystem backed by Unity's Social API: it reports GooglePlay as the network name
 * and reads the authentication state and id from the local user.
 */
using UnityEngine;

namespace Zaltanix.Core.Game.Authentication
{
    /// <summary>
    /// Sign-in with the device's games platform (Social.localUser).
    /// </summary>
    public class AndroidAuthenticationSystem : IAuthenticationSystem
    {
        public string SocialNetworkName
        {
            get { return "GooglePlay"; }
        }

        public bool IsAuthenticated()
        {
            return Social.localUser.authenticated;
        }

        public string GetUserId()
        {
            return Social.localUser.id;
        }
    }
}
