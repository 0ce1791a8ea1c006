public static class CurrentBundleVersion
{
	public static readonly string shortVersion = "1.6.0";
	public static readonly string version = shortVersion + ".1";
}
