/*
 * Checks MusicalTime conversions: 8 beats at tempo 120 make 4 seconds.
 */
using Xunit;

public class MusicalTimeTests
{
	[Fact]
	public void BeatsSplitIntoBarsAndTurnIntoSeconds()
	{
		Assert.Equal(4f, MusicalTime.ToSeconds(8, 120));
		Assert.Equal("2 1 2", MusicalTime.ToSplitString(9.5f));
		Assert.Equal(9.5f, MusicalTime.getBeatsTime(9.5f));
	}
}
