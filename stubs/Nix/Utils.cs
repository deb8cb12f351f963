// Stand-in for the maker's Nix utility library: the text and maths helpers MagmaIntroScreen calls.
namespace Nix.Text
{
	public static class Utils
	{
		public static string int2String0000(int i) { return i.ToString("0000"); }
	}
}

namespace Nix.Maths
{
	public static class Utils
	{
		// Where value lies between min and max, in percent.
		public static float getPercent(float max, float value, float min) { return (value - min) / (max - min) * 100f; }
	}
}
