/// <summary>
/// Decides for each UResourceItem whether this handler accepts it.
/// </summary>
public interface IPoolItemHandler
{
    bool AllowItemHandler(UResourceItem item);
}
