/// <summary>
/// Banner placement, numbered from one: top or bottom.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2,
}
