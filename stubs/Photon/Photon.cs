// Stands in for Photon (PUN and ExitGames.Client.Photon): the room parameter types that 003's PUN code names.
namespace ExitGames.Client.Photon
{
    public class Hashtable : System.Collections.Generic.Dictionary<object, object>
    {
    }
}

public class RoomOptions
{
}

public class TypedLobby
{
}
