namespace zaltanix.corebase
{
    /// <summary>
    /// Game-wide settings, stored under the key "config".
    /// </summary>
    public class ConfigurationStaticModel
    {
        public bool video_ads_enabled;
        public int max_daily_video_ads;
        public string[] video_ad_providers_order = new string[0];
    }
}
