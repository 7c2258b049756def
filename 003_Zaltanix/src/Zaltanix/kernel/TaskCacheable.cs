/*
 * Task whose real work runs only once. After the first Complete, any later start finishes at once
 * through base.Complete and does not call DoStartCache.
 */
using zaltanix.taskmanager;
using UnityEngine;

namespace zaltanix.kernel
{
    public class TaskCacheable : Task
    {
        protected bool alreadyCompleted;

        protected override void DoStart()
        {
            if (alreadyCompleted)
            {
                // Calls base.Complete directly because the flag is already set.
                base.Complete();
            }
            else
            {
                DoStartCache();
            }
        }

        protected virtual void DoStartCache()
        {
        }

        public override void Complete()
        {
            alreadyCompleted = true;
            base.Complete();
        }
    }
}
