using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.Authentication;
using zaltanix.coreserver.calls;
using Zaltanix.Core.Game.Utils;
using zaltanix.coreserver.calls.user;
using zaltanix.corebase.user;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace zaltanix.game {
    public class TaskAuthenticate : zaltanix.taskmanager.Task {

        [Inject] private IAuthenticationSystem _authenticateSystem;
        [Inject] private UserModel _userModel;
        [Inject] private CallFactory _callFactory;
        [Inject] private IMessageBusGlobalSubscriber _messageBus;

        [Zenject.Inject] protected coreserver.CoreServerSettings serverSettings;

        protected override void DoStart() {
            Complete();
        }

        void OnAuthenticateSuccess(string info) {
            _messageBus.Subscribe<zaltanix.kernel.LoginOkEvent>(OnLoginOk);            
            Complete();
        }

        void OnAuthenticateFailed(string info) {
            Complete();
        }

        void OnLoginOk(IMessageBusEvent message)
        {
            _messageBus.UnSubscribe<zaltanix.kernel.LoginOkEvent>(OnLoginOk);

            if (!_userModel.IsUserModelLinked)
            {
                var checkSocialLink = _callFactory.Create<zaltanix.coreserver.calls.user.CallCheckLink>();
                if (_authenticateSystem.IsAuthenticated())
                {
                    checkSocialLink.id = _authenticateSystem.GetUserId();
                    checkSocialLink.Call(
                        (CallBase a) => { },
                        (CallBase reply) =>
                        {
                            if (reply.errorCode == ErrorCodes.SocialNetworkLinkDoesNotExist)
                            {
                                var updateSocialLink = _callFactory.Create<zaltanix.coreserver.calls.user.CallUpdateLink>();
                                updateSocialLink.idUser = _userModel.id_user;
                                updateSocialLink.id = _authenticateSystem.GetUserId();
                                updateSocialLink.socialNetwork = _authenticateSystem.SocialNetworkName;

                                updateSocialLink.Call(
                                    (CallBase a) => { },
                                    (CallBase a) => { }
                                    );
                            }
                        });
                }
            }
        }
    }
}
