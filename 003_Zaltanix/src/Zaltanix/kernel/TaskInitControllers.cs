/*
 * Completes as soon as it starts. Its user controller, local player and main container fields are
 * injected by Zenject.
 */
using Zaltanix.Core.Game.Events;
using zaltanix.corebase.user;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel
{
    public class TaskInitControllers : Task
    {
        [Inject]
        private UserController userController;
        [Inject(Id = "localplayer")]
        private UserModel player;
        [Inject(Id = "MainContainer")]
        private Zenject.DiContainer container;

        protected override void DoStart()
        {
            Complete();
        }
    }
}
