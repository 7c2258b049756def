/*
 * A Unity component for trying out the injected analytics provider by hand. Start initializes the
 * provider once. Each public method builds one sample event (error, resource, business or design),
 * sends it and logs a console line when the provider returns true. Several shown providers return
 * true even when analytics are disabled or the event kind is skipped. The log line therefore does
 * not prove that a service received the event.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics.Events;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Analytics
{
    public class TestAnalyticsController : MonoBehaviour
    {
        /// <summary>
        /// Zenject sets this property through its private setter before Start runs.
        /// </summary>
        [Inject]
        public IAnalyticsProvider AnalyticsController
        {
            get;
            private set;
        }

        void Start()
        {
            // For GameAnalyticsProvider, this call is what rewrites the registered currency names
            // to letters only.
            this.AnalyticsController.Initialize();
        }

        public void SendErrorEvent()
        {
            var result = this.AnalyticsController.SendEvent(new ErrorEvent("INF_EVENT", ErrorEvent.ESeverity.Info, "This is an error example"));
            if (result)
            {
                Debug.Log("Error event sent");
            }
        }

        public void SendResourceEvent()
        {
            var result = this.AnalyticsController.SendEvent(new ResourceEvent(ResourceEvent.EType.OUT, "Weapons", "Sword of Fire", 100, "gold"));
            if (result)
            {
                Debug.Log("Error event sent");
            }
        }

        public void SendBusinessEvent()
        {
            var result = this.AnalyticsController.SendEvent(new BusinessEvent("GEMS", "GEMS_PACK_100", 100f, "100", "gems", "RECEPIT_WHATEVER", null, null));
            if (result)
            {
                Debug.Log("Business event sent");
            }
        }

        public void SendDesignEvent()
        {
            var body = new Dictionary<string, string>
            {
                { "CATEGORY_A", "1"},
                { "CATEGORY_B", "2"},
            };

            List<string> categories = new List<string>
            {
                "CATEGORY_A",
                "CATEGORY_B"
            };

            // The two categories go into the event's name when a provider such as
            // GameAnalyticsProvider uses them. The body entries become parameters.
            var result = this.AnalyticsController.SendEvent(new DesignEvent("DESIGN", body, categories, 10f));
            if (result)
            {
                Debug.Log("Design event sent");
            }
        }
    }
}
