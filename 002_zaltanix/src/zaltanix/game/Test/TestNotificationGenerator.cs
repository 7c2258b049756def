/*
 * Produces two test local notifications whose title, subtitle, description and id strings are
 * numbered by index.
 */
using UnityEngine;
using zaltanix.localpushnotification;

namespace zaltanix.game.Test
{
    public class TestNotificationGenerator : LocalPushNotificationGenerator
    {
        public override PendingNotification[] GenerateNotifications()
        {
            var notifications = new PendingNotification[2];
            for (int i = 0; i < notifications.Length; i++)
            {
                // The delay grows with the index: 5 * (i + 1) gives 5 for the first notification
                // and 10 for the second.
                notifications[i] = new PendingNotification("TITLE_" + i, "SUBTITLE_" + i, "DESCRIPTION_" + i, "TEST_" + i, 5 * (i + 1), -1, false);
            }
  
            return notifications;
        }
    }
}
