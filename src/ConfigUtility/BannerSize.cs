namespace ConfigUtility
{
    /// <summary>
    /// The banner size that the ad plug-in is asked for; the value is passed to it as an int.
    /// </summary>
    public enum BannerSize
    {
        Banner_Smart,
        Banner_Height_50,
        Banner_Height_90
    }
}
