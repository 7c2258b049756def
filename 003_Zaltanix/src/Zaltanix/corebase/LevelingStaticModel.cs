using Newtonsoft.Json;

namespace zaltanix.corebase
{
    /// <summary>
    /// A growth curve, from 0 to 1, that a stat follows between its limits as the level rises.
    /// </summary>
    public class LevelingStaticModel
    {
        [JsonProperty] public readonly string id;
        [JsonProperty] private float[] curve;
        public float[] Curve { get { return curve; } }
    }
}
