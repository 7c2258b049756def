/*
 * Runs at app launch as a task. It hands the local user id to the injected analytics provider. On
 * the first session of the day it also sends a SESSION design event to the AppsFlyer provider,
 * holding the current amount of each resource. Complete is called on both branches.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Core.Analytics
{
    public class TaskTrackAppLaunch : Task
    {
        [Inject]
        private IAnalyticsProvider _analyticsController;
        [Inject]
        private IGameStaticModel _gameStaticModel;
        [Inject]
        private UserController _userController;
        [Inject]
        private AppsFlyerAnalyticsProvider _appsflyerAnalytics;

        protected override void DoStart()
        {
            _analyticsController.SetUserId(_gameStaticModel.LocalUserId);
            if (_userController.View.Model.isfirstSessionOfDay)
            {
                Dictionary<string, string> sessions = new Dictionary<string, string>();
                foreach (var resourceType in _gameStaticModel.Resources)
                {
                    // Keys are resource types and values are amounts as strings. Dictionary.Add
                    // throws if Resources lists a type twice.
                    sessions.Add(resourceType, _userController.GetResourceAmount(resourceType).ToString());
                }
                // This event goes only to the AppsFlyer provider, not to the general provider that
                // received the user id.
                _appsflyerAnalytics.SendEvent(new DesignEvent("SESSION", sessions, null, 0f));
            }
            Complete();
        }
    }
}
