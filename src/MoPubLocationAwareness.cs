/// <summary>
/// Three location-awareness levels, with TRUNCATED as the zero value.
/// </summary>
public enum MoPubLocationAwareness
{
    TRUNCATED = 0,
    DISABLED = 1,
    NORMAL = 2,
}
