/*
 * The game's version, sent with feedback and analytics.
 */
public static class VersionManager
{
    public const string version = "1.0";
}
