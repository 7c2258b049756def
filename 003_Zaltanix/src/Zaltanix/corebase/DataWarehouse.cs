/*
 * Stores models by string id and enumerates them in the order their ids were first registered.
 * Register also queues the model in pending. ResolvePending runs the virtual ResolveReferences
 * over that queue, and ResolveAllReferences runs it over every stored model. Both return false if
 * any single result is false. RegisterAndResolve resolves one model at once instead of queuing it.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.corebase
{
    /// <summary>
    /// <para>Keeps models by id in the order they were registered</para>
    /// Subclasses link a model to the others in ResolveReferences and say whether it is valid.
    /// </summary>
    public class DataWarehouse<T> : IWarehouse<T>
    {
        /// <summary>
        /// Current model per id; registering an existing id replaces its model but keeps the id's
        /// first place in ids.
        /// </summary>
        protected Dictionary<string, T> models = new Dictionary<string, T>();
        protected List<string> ids = new List<string>();
        protected List<T> pending = new List<T>();

        public T Find(string id)
        {
            T model;
            // A null id returns default before reaching TryGetValue, which throws on a null key.
            if (id == null || !models.TryGetValue(id, out model))
            {
                return default(T);
            }
            return model;
        }

        public void Register(string id, T model)
        {
            if (!models.ContainsKey(id))
            {
                ids.Add(id);
            }
            models[id] = model;
            pending.Add(model);
        }

        public bool RegisterAndResolve(string id, T model)
        {
            Register(id, model);
            // Register queued the model, and taking it back out keeps the next ResolvePending from
            // resolving it again.
            pending.Remove(model);
            return ResolveReferences(model);
        }

        public void Unregister(string id)
        {
            T model;
            if (models.TryGetValue(id, out model))
            {
                models.Remove(id);
                ids.Remove(id);
                pending.Remove(model);
            }
        }

        public void Clear()
        {
            models.Clear();
            ids.Clear();
            pending.Clear();
        }

        /// <summary>
        /// Resolves the models registered since the last resolve; false if any is invalid.
        /// </summary>
        public bool ResolvePending()
        {
            // Copying and then clearing sends models registered during resolution into a new
            // pending list for a later call, not into this loop.
            var toResolve = new List<T>(pending);
            pending.Clear();
            var isValid = true;
            foreach (var model in toResolve)
            {
                // With &= every model is still resolved after a failure: results true, false and
                // true give false, with all three resolved.
                isValid &= ResolveReferences(model);
            }
            return isValid;
        }

        public bool ResolveAllReferences()
        {
            pending.Clear();
            var isValid = true;
            foreach (var model in this)
            {
                isValid &= ResolveReferences(model);
            }
            return isValid;
        }

        protected virtual bool ResolveReferences(T model)
        {
            return true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Loops over a copy of ids, so registering new ids while enumerating doesn't
            // invalidate the enumerator.
            foreach (var id in new List<string>(ids))
            {
                yield return models[id];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
