/*
 * Zenject factory for ChestModel; a created chest still needs Init with its data and template.
 */
using Zenject;

namespace zaltanix.corebase
{
    public class ChestFactory : Factory<ChestModel>
    {
    }
}
