/*
 * A session-bound purchase call with command "/InApp/Purchase", set on injection. Each write-only
 * property hands its value to AddParameter under its own snake_case key, such as PackName under
 * "pack_name". The tid field carries no JsonIgnore, so reading the answer into the call can fill
 * it.
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.inapp
{
    public class CallInApp : CallSessionBinded
    {
        /// <summary>
        /// Read back from the answer's "tid" when the reply is populated onto the call; nothing
        /// here sends it.
        /// </summary>
        public string tid;

        [JsonIgnore]
        public string inApp
        {
            set { AddParameter("inapp", value); }
        }

        [JsonIgnore]
        public string receipt
        {
            set { AddParameter("receipt", value); }
        }

        [JsonIgnore]
        public string Idfa
        {
            set { AddParameter("idfa", value); }
        }

        /// <summary>
        /// Quantity is passed as a string, and QuantityStrign is passed separately under
        /// "quantity_string".
        /// </summary>
        [JsonIgnore]
        public string Quantity
        {
            set { AddParameter("quantity", value); }
        }

        [JsonIgnore]
        public string QuantityStrign
        {
            set { AddParameter("quantity_string", value); }
        }

        [JsonIgnore]
        public string CurrencyCode
        {
            set { AddParameter("currency_code", value); }
        }

        [JsonIgnore]
        public string PackName
        {
            set { AddParameter("pack_name", value); }
        }

        [JsonIgnore]
        public string key
        {
            set { AddParameter("key", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/InApp/Purchase";
        }

        public class Factory : CallCreator<CallInApp>
        {
        }
    }
}
