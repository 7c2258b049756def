/*
 * A session-bound call with command "/Progress/Set", set on injection; chapter goes to
 * AddParameter as "chapter", and currentLevel, an int, under "level" rather than its own name.
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.progress
{
    public class CallProgressSet : CallSessionBinded
    {
        [JsonIgnore]
        public string chapter
        {
            set { AddParameter("chapter", value); }
        }

        [JsonIgnore]
        public int currentLevel
        {
            set { AddParameter("level", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/Progress/Set";
        }

        public class Factory : CallCreator<CallProgressSet>
        {
        }
    }
}
