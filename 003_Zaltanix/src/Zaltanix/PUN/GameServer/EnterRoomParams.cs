namespace Zaltanix.PUN.GameServer
{
    using ExitGames.Client.Photon;


    /// <summary>
    /// Class for room parameters that can be sent to the Master Server (when creating/entering a room).
    /// </summary>
    internal class EnterRoomParams
    {
        /// <summary>Name of the room to join.</summary>
        public string RoomName;

        /// <summary>Various options for the room to be created, if it doesn't exist.</summary>
        public RoomOptions RoomOptions;

        /// <summary>The lobby in which this room should get listed. Only when you also create a room.</summary>
        public TypedLobby Lobby;

        /// <summary>Custom Properties for the player who's entering. They will be set when the server method succeeds.</summary>
        public Hashtable PlayerProperties;

        /// <summary>
        /// This flag and RejoinOnly both start false.
        /// </summary>
        public bool CreateIfNotExists;

        public bool RejoinOnly;

        /// <summary>If non-null, these are the only UserIDs to try to rejoin a room for.</summary>
        public string[] ExpectedUsers;

        /// <summary>
        /// The only field with a non-default initial value: new instances start with it true, so a
        /// caller that needs false must set it.
        /// </summary>
        public bool OnGameServer = true;
    }
}
