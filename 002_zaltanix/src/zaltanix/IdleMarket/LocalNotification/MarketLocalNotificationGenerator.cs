/*
 * Builds the local push notifications for the market when the base generator asks for them. It
 * reads timers from the scene's MarketSystem, its MarketModel and the GameplaySystem. Each
 * remaining duration becomes a notification through CreateNotification, and the notifications are
 * returned as an array. The manager notification is added whenever a MarketSystem exists. The
 * video multiplier, marketing and video bonus notifications are added only when their time left is
 * positive. With no MarketSystem in the scene the method returns null rather than an empty array.
 */
using Zaltanix.IdleMarket.Market;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.LocalNotification
{
    public class MarketLocalNotificationGenerator : zaltanix.localpushnotification.LocalPushNotificationGenerator
    {
        private bool isDebug = false;

        [Inject]
        private zaltanix.corebase.GameSettings _gameSettings;
        [Inject]
        private zaltanix.coreserver.controllers.ServerTimeController _serverTimeController;

        public override zaltanix.localpushnotification.PendingNotification[] GenerateNotifications()
        {
            MarketSystem _marketSystem = MonoBehaviour.FindObjectOfType<MarketSystem>();
            
            if (_marketSystem == null)
                return null;

            List<zaltanix.localpushnotification.PendingNotification> list = new List<zaltanix.localpushnotification.PendingNotification>();

            // Server time is the reference for the model's finish timestamps. For example, a
            // finish of 1000 at server time 940 gives 60 left.
            int currentTime = _serverTimeController.GetServerTimestamp();

            //manager revenue notification
            double managerDuration = _marketSystem.GeneralManagerTime;
            // The manager duration is passed on as is, with no check for a positive value, unlike
            // the timers below.
            zaltanix.localpushnotification.PendingNotification managerTimeNotification = CreateNotification("MANAGER", managerDuration, "MANAGER");
            list.Add(managerTimeNotification);
            
            MarketModel _marketModel = _marketSystem.GetModel();
            if (_marketModel != null)
            {
                //video multiplier notification
                int responseTime = _marketModel.finishVideoPowerUpTimestamp - currentTime;
                // Boosts that have expired or were never set give zero or a negative value and add
                // no notification.
                if (responseTime > 0)
                {
                    zaltanix.localpushnotification.PendingNotification videoMultiplierTimeNotification = CreateNotification("VIDEO_MULTIPLIER", responseTime, "VIDEO_MULTIPLIER");
                    list.Add(videoMultiplierTimeNotification);
                }

                //campaign notification
                int campaignTime = _marketModel.finishMarketingTimestamp - currentTime;
                if (campaignTime > 0)
                {
                    zaltanix.localpushnotification.PendingNotification campaignMultiplierTimeNotification = CreateNotification("MARKETING_TITLE", campaignTime, "MARKETING_TITLE");
                    list.Add(campaignMultiplierTimeNotification);
                }
            }

            //video reward
            GameplaySystem gameplaySystem = GameObject.FindObjectOfType<GameplaySystem>();
            if (gameplaySystem != null)
            {
                int bonusVideoRewardTime = gameplaySystem.GetVideoBonusTimeLeft();
                if (bonusVideoRewardTime > 0)
                {
                    // Here the text keys and the tracking type differ: the text comes from
                    // DAILY_REWARD, while tracking uses VIDEO_REWARD_BONUS.
                    zaltanix.localpushnotification.PendingNotification bonusRewardNotification = CreateNotification("DAILY_REWARD", bonusVideoRewardTime, "VIDEO_REWARD_BONUS");
                    list.Add(bonusRewardNotification);
                }
            }            

            return list.ToArray();
        }

        private zaltanix.localpushnotification.PendingNotification CreateNotification(string key, double duration, string trackingType)
        {
            string appName = _gameSettings.APP_NAME;
            // The title and body are looked up from keys built on the given key. For example,
            // MANAGER gives MANAGER_TITLE and MANAGER_TICKER, both looked up with the NATIVE
            // argument.
            string subTitle = Language.Get(key + "_TITLE", "NATIVE");
            string text = Language.Get(key + "_TICKER", "NATIVE");

            if (isDebug)
            {
                // The log shows only the Hours, Minutes and Seconds parts, so any days in a
                // duration longer than one day are missing from this message.
                TimeSpan spanFormat = TimeSpan.FromSeconds(duration);
                Debug.LogError("NOTIFICATION: " + " TITLE: " + appName + " SUBTITLE: " + subTitle + " DURATION: " + spanFormat.Hours + " : " + spanFormat.Minutes + " : " + spanFormat.Seconds);
            }

            return new zaltanix.localpushnotification.PendingNotification(appName, subTitle, text, trackingType, duration, -1, false);
        }
    }
}
