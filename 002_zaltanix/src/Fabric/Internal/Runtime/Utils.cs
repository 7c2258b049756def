/*
 * Suppresses missing XML documentation warnings around a logging method that ignores both
 * arguments and does nothing.
 */
#pragma warning disable 1591


namespace Fabric.Internal.Runtime
{
public static class Utils
{
    public static void Log(string kit, string message)
    {
    }
}

} // namespace Fabric.

#pragma warning restore 1591
