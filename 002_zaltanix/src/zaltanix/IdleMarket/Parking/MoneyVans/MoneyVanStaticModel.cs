/*
 * Newtonsoft.Json fills this from money van tuning data: a cash chance, a start delay, and
 * parallel arrays of probabilities, amount ranges and wait-time ranges (keys min_wait_time and
 * max_wait_time map to the spawn-delay fields).
 */
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.Parking.MoneyVans
{
    public class MoneyVanStaticModel
    {
        [JsonProperty("cash_probability")] public float cashProbability;
        [JsonProperty("probabilities")] public float[] probabilities;
        [JsonProperty("min_amount")] public float[] minAmount;
        [JsonProperty("max_amount")] public float[] maxAmount;
        [JsonProperty("min_wait_time")] public float[] minSpawnDelay;
        [JsonProperty("max_wait_time")] public float[] maxSpawnDelay;
        [JsonProperty("start_time")] public float initialSpawnDelay;
    }
}
