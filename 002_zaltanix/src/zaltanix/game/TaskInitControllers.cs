/*
 * Task step that sets the base task's dontRunAgain flag, initializes the injected
 * PooledByTypeController and completes in the same call.
 */
using UnityEngine;
using Zenject;
using Zaltanix.Frameworks.MVC;

namespace zaltanix.game {
    public class TaskInitControllers : zaltanix.taskmanager.Task {

        #region INJECTION

        [Inject] PooledByTypeController pooledByTypeController;


        #endregion

        protected override void DoStart() {
            this.dontRunAgain = true;
            pooledByTypeController.Initialize();
            Complete();
        }
    }
}
