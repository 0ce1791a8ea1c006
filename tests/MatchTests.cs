using System.Collections.Generic;
using Xunit;

// A S.K.A.T.E. match answers whose turn it is and who the other player is.
public class MatchTests
{
	[Fact]
	public void SetterMovesUntilTheRunIsMadeThenTheOtherPlayer()
	{
		Player setter = new Player { objectId = "a", name = "Ann" };
		Player other = new Player { objectId = "b", name = "Bob" };
		Match match = new Match { players = new List<Player> { setter, other }, idOfPlayerSettingTheTrick = "a" };

		Assert.True(match.isPlayersTurn("a"));
		Assert.False(match.isPlayersTurn("b"));
		setter.hasMadeTheRun = true;
		Assert.False(match.isPlayersTurn("a"));
		Assert.True(match.isPlayersTurn("b"));
		Assert.Same(other, match.OtherPlayer("a"));
		Assert.Same(setter, match.OtherPlayer("b"));
	}
}
