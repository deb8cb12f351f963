// Stand-in for the maker's WorkAround.IO.File: whole-file text read and write; reading a missing file gives null.
namespace WorkAround.IO
{
	public static class File
	{
		public static string ReadAllText(string path) { return System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null; }
		public static void WriteAllText(string path, string contents) { System.IO.File.WriteAllText(path, contents); }
	}
}
