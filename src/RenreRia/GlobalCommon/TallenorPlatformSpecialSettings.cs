/*
 * Settings that differ by platform. LocalPathProtocalHeader turns an absolute file path into a URL
 * that WWW can read, as the ad downloader does with its cache files.
 */
namespace RenreRia.GlobalCommon
{
	public static class TallenorPlatformSpecialSettings
	{
		public const string LocalPathProtocalHeader = "file://";
	}
}
