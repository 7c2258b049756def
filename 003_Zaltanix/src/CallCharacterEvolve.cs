/*
 * Builds a server call to the character-evolve command. Setting Time or Id adds a request
 * parameter. OnInject runs after Zenject injection and adds the session taken from the injected
 * settings.
 */
using zaltanix.corebase;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

public class CallCharacterEvolve : CallBase
{
    [Inject(Id = "localplayer")]
    public IGameDynamicModel dynamicData;

    [Inject] public CoreServerSettings serverSettings;

    public string id;
    public string message = "";

    [JsonIgnore]
    public int Time
    {
        // Every assignment adds another "time" parameter, written as a decimal string.
        set { AddParameter("time", value.ToString()); }
    }

    public string Id
    {
        set { AddParameter("id", value); }
    }

    /// <summary>
    /// The session parameter is added here because serverSettings is only filled in once injection
    /// completes.
    /// </summary>
    [Inject]
    public void OnInject()
    {
        AddParameter("session", serverSettings.session);
        command = "/CharacterService/EvolveCharacter";
    }

    protected override void OnTerminatedOk()
    {
        base.OnTerminatedOk();
    }

    protected override void OnTerminatedFail()
    {
        base.OnTerminatedFail();
    }

    public class Factory : CallCreator<CallCharacterEvolve>
    {
    }
}
