/// <summary>
/// Holds the bundle version string as a single read-only static value.
/// </summary>
public static class TallenorCurrentBundleVersion
{
	public static readonly string version = "1.0.0";
}
