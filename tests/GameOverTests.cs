using Xunit;

// The game-over page of zone 1-2, reached as in PlayTests: held where the rammers come into their line.
public class GameOverTests : GameTest
{
	[Fact]
	public void AfterARetryTheNextLossShowsGameOverAgainAndHomeLeavesWithoutRestarting()
	{
		Play();
		Run("press 240 150", "wait 0.5", "move 30 50", "wait 28", "release", "click Button_Retry", "wait 3");
		Assert.Contains("label \"Game over\"", Run("press 240 150", "wait 0.1", "move 30 50", "wait 28", "screen"));

		int mark = Mark();
		Run("release", "click Button_Home", "wait 3");
		Assert.Contains("scene Menus", LogFrom(mark));
		Assert.DoesNotContain("Loading level", LogFrom(mark));
	}
}
