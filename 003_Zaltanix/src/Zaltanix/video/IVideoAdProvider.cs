/*
 * Empty interface; implementing it only marks a type.
 */
namespace zaltanix.video
{
    public interface IVideoAdProvider
    {
    }
}
