/// <summary>
/// Channel kinds: None or Login, with no other members.
/// </summary>
public enum TypeChannel
{
    None,
    Login,
}
