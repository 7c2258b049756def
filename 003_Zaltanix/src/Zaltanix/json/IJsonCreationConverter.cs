using Newtonsoft.Json;

namespace zaltanix.json
{
    /// <summary>
    /// A converter that creates the instances of T it reads.
    /// </summary>
    public interface IJsonCreationConverter<T>
    {
        JsonConverter Converter { get; }
    }
}
