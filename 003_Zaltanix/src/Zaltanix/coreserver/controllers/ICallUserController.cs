/*
 * Implemented by CallUserController, where fail receives the reply's result and its error code.
 */
using System;

namespace zaltanix.coreserver.controllers
{
    public interface ICallUserController
    {
        void Login(Action ok, Action<int, int> fail, GeoIpResult geo);

        void Register(Action ok, Action<int, int> fail, GeoIpResult geo);
    }
}
