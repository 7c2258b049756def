using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    /// <summary>
    /// A store of live models by id. Models registered are linked to the others (their references
    /// resolved) when ResolvePending or ResolveAllReferences runs, or at once with RegisterAndResolve.
    /// </summary>
    public interface IWarehouse<T> : IEnumerable<T>
    {
        T Find(string id);
        void Register(string id, T model);
        bool RegisterAndResolve(string id, T model);
        void Unregister(string id);
        void Clear();
        bool ResolvePending();
        bool ResolveAllReferences();
    }
}
