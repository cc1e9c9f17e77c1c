/*
 * The two screen edges a banner can be placed at: top or bottom.
 */
namespace ConfigUtility
{
    public enum BannerPosition
    {
        Top,
        Bottom
    }
}
