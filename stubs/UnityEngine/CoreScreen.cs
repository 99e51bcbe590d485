// Stand-in for Unity's Screen: a fixed size and dpi, and an orientation that the host/tests set.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; } = 1024;
		public static int height { get; } = 768;

		public static float dpi
		{
			get
			{
				return 160f;
			}
		}

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}
}
