// Stand-in for the Haxe runtime's Array (the runtime is outside code).
namespace haxe.root
{
    public class Array<T>
    {
    }
}
