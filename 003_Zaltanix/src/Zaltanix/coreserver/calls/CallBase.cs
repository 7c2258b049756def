using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using zaltanix.coreserver.engine;
using Zenject;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// One command sent to the server with its parameters. The answer is read into the call's own
    /// fields, then ok or fail is called with the call.
    /// </summary>
    public class CallBase
    {
        [JsonIgnore]
        public string command = "";

        [JsonIgnore]
        public Dictionary<string, object> callParameters = new Dictionary<string, object>();

        public int result;
        public int errorCode;

        [Inject]
        protected IWebCallEngine _webCallEngine;

        private Action<CallBase> _onOk;
        private Action<CallBase> _onFail;

        public void AddParameter(string name, string value)
        {
            callParameters[name] = value;
        }

        public void AddParameter(string name, int value)
        {
            callParameters[name] = value.ToString();
        }

        public void AddParameter(string name, IDictionary<string, string> value)
        {
            callParameters[name] = value;
        }

        /// <summary>
        /// Sends the call without waiting for its answer.
        /// </summary>
        public void Call()
        {
            Call(null, null);
        }

        public void Call(Action<CallBase> ok, Action<CallBase> fail)
        {
            _onOk = ok;
            _onFail = fail;
            _webCallEngine.Send(this);
        }

        internal void Terminate(bool ok)
        {
            if (ok)
            {
                OnTerminatedOk();
            }
            else
            {
                OnTerminatedFail();
            }
        }

        protected virtual void OnTerminatedOk()
        {
            if (_onOk != null)
            {
                _onOk(this);
            }
        }

        protected virtual void OnTerminatedFail()
        {
            if (_onFail != null)
            {
                _onFail(this);
            }
        }
    }
}
