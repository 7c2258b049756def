namespace zaltanix.video
{
    /// <summary>
    /// Why a video could not be played; the ad networks' own codes are cast to it as they come.
    /// </summary>
    public enum EError
    {
        VideoNotLoaded,
    }
}
