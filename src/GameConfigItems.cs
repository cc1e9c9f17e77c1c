/// <summary>
/// The entries of the config file that GameConfig.Init reads.
/// </summary>
public class DailyRewardItem
{
    public string type;
    public int count;
    public float prob;
}

/// <summary>
/// Four separate int settings; each starts at 0 until it is assigned.
/// </summary>
public class FullAdsConfig
{
    public int afterLevel;
    public int timeRestrict;
    public int everyLevel;
    public int afterleveleveryone;
}

public class BannerAdsConfig
{
    public int afterLevel;
}

/// <summary>
/// Content has no initializer, so it stays null until it is set.
/// </summary>
public class NotificationItem
{
    public int AfterDay;
    public string Content;
}

public class SpecialOfferInLaunchConfig
{
    /// <summary>
    /// days and timespan are separate arrays; nothing in this class ties their lengths together.
    /// </summary>
    public int[] days;
    public int[] timespan;
    public float prob;
}

public class SpecialOfferInGameConfig
{
    public int CoinsLessThan;
    /// <summary>
    /// An int array rather than a single value; no logic here interprets it.
    /// </summary>
    public int[] LastXLevels;
}
