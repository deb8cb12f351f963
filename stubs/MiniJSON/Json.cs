// Stand-in for MiniJSON's Json class: Score.cs only names it in an alias, so it has no members.
namespace MiniJSON
{
	public static class Json { }
}
