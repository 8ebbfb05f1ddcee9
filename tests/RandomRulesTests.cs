// Rules of the random pools (JustDice, BalancedRandom) and of InlayUtils.sortListByPoints.
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Random = UnityEngine.Random;

[Collection("engine")]
public class RandomRulesTests {
	[Fact]
	public void JustDiceRefillsOnlyWhenAFaceRunsOut() {
		JustDice<int> dice = new JustDice<int>();
		dice.InitDice(new[] { 1, 2, 3 });
		// Taking the only 1 appends the whole set: 2 3 1 2 3.
		Assert.Equal(1, dice.GetRollByIdx(0));
		Assert.Equal(new[] { 2, 3, 1, 2, 3 }, new[] { 0, 1, 2, 3, 4 }.Select(dice.GetIdxValue));
		// Taking a 2 while another 2 is left adds nothing: 3 1 2 3.
		Assert.Equal(2, dice.GetRollByIdx(0));
		Assert.Equal(3, dice.GetIdxValue(3));
		Assert.Throws<System.ArgumentOutOfRangeException>(() => dice.GetIdxValue(4));
		// So random rolls never run dry and every face keeps coming up.
		Random.InitState(7);
		HashSet<int> seen = new HashSet<int>();
		for (int i = 0; i < 300; i++) {
			seen.Add(dice.GetNextRoll());
		}
		Assert.Equal(new HashSet<int> { 1, 2, 3 }, seen);
	}

	[Fact]
	public void BalancedRandomRefillsAndResetsToTheNewRange() {
		Random.InitState(3);
		BalancedRandom.ResetRandomizer();
		int[] hits = new int[4];
		for (int i = 0; i < 400; i++) {
			hits[BalancedRandom.Get(4)]++;
		}
		Assert.All(hits, h => Assert.True(h > 0));
		BalancedRandom.ResetRandomizer();
		for (int i = 0; i < 50; i++) {
			Assert.InRange(BalancedRandom.Get(2), 0, 1);
		}
	}

	[Fact]
	public void SortListByPointsOrdersIdsAscendingAndMovesPointsAlong() {
		int[] ids = { 10, 20, 30, 40 };
		int[] points = { 3, 1, 2, 1 };
		int[] sorted = InlayUtils.sortListByPoints(ids, points);
		Assert.Equal(new[] { 20, 40, 30, 10 }, sorted);
		Assert.Equal(new[] { 1, 1, 2, 3 }, points);
	}
}
