using System.Collections.Generic;
using zaltanix.resources;

namespace zaltanix.corebase
{
    /// <summary>
    /// The game's static data, as the server and the shipped bundle give it.
    /// </summary>
    public interface IGameStaticModel
    {
        string LocalUserId { get; }

        IEnumerable<string> Resources { get; }

        ResourceStaticModel GetResource(string id);
    }
}
