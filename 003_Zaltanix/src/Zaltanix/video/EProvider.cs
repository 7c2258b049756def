namespace zaltanix.video
{
    /// <summary>
    /// The ad networks, named as the server lists them in video_ad_providers_order. MaxServiceId
    /// ends the list and stands for a name that matches none.
    /// </summary>
    public enum EProvider
    {
        IronSource,
        MaxServiceId,
    }
}
