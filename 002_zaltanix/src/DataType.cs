/// <summary>
/// DataManager ids read by the market, named after what they count.
/// </summary>
public enum DataType
{
	GEMS = DataID.DIAMOND,
	MANAGER = DataID.MAJOR
}
