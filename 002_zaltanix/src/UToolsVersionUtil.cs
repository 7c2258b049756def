/// <summary>
/// Fixed platform flags: IsGP always returns true, while IsCN and IsIOS always return false.
/// </summary>
public class UToolsVersionUtil
{
    public static bool IsCN
    {
        get
        {
            return false;
        }
    }
    public static bool IsIOS
    {
       get{
            return false;
        }
    }
    public static bool IsGP
    {
        get
        {
            return true;
        }
    }

}
