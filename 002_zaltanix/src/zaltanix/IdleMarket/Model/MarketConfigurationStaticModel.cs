namespace Zaltanix.IdleMarket.Model
{
  using zaltanix.corebase;
  using Newtonsoft.Json;

  /// <summary>
  /// The market's settings under the "config" key. The statics are read from everywhere without
  /// the static model at hand, so Json.NET fills them when the config is loaded.
  /// </summary>
  public class MarketConfigurationStaticModel : ConfigurationStaticModel
  {
    [JsonProperty]
    public static int videoWaitTime;
    [JsonProperty]
    public static int videoPowerUpDuration;
    [JsonProperty]
    public static int maxVideoPowerUpDuration;
    [JsonProperty]
    public static int maxCashiers;
    [JsonProperty]
    public static float searchEvery;
    [JsonProperty]
    public static float maxTimeInWaitingZone;
    [JsonProperty]
    public static float maxTimeInWaitingWCZone;

    public float clientSpeed;
  }
}
