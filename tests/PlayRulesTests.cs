// Rules that the jobs rest on, played through the host: where a dropped block goes, what a
// completion stores and shows, the ad that blocks the complete panel, the secret codes, the tray
// and the ways to turn a held block.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Play base supplies the helpers: Run plays a "|"-separated script of commands and returns a
/// log the asserts search.
/// </summary>
[Collection("engine")]
public class PlayRulesTests : Play {
	[Fact]
	public void DropFitsAndSnapsOrStaysHeldReturnsToTheTrayOrIsTrashedForItsPoints() {
		Game(4);
		FillTray();
		Assert.True(Blocked("Trash") && Blocked("Rotate"));
		// A click at (-6,2) places nothing: the block stays held, and holding it unlocks Trash.
		Run("click block6(Clone)| click -6 2");
		ShapeBlock block = InlayGamePanel.selectedBlock;
		Assert.Equal("block6(Clone)", block.name);
		Assert.False(Blocked("Trash"));
		Run("click 0 -5.5");
		Assert.Null(InlayGamePanel.selectedBlock);
		Assert.Contains(block, Panel.blockPanel.listBlocks);
		// In touch play the block floats above the finger: it goes back when only the block is over the tray.
		Run("touch 0 " + X("block6(Clone)") + " -5.5| touch 0 3 -7.6");
		Assert.Same(block, InlayGamePanel.selectedBlock);
		Run("lift 0");
		Assert.Null(InlayGamePanel.selectedBlock);
		Assert.Contains(block, Panel.blockPanel.listBlocks);
		Place("block3(Clone)");
		Assert.True(Active("GamePanel/Gem2"));
		Run("click block2(Clone)");
		block = InlayGamePanel.selectedBlock;
		Assert.Contains("PlayOneShot: tub-bass", Run("click Trash| frames 30"));
		Assert.Equal((15, "-30", new Color(1f, 0f, 0f)), (Panel.currentPoints, Text("PointsLabel"), Find("PointsLabel").GetComponent<tk2dTextMesh>().color));
		Assert.False(Active("GamePanel/Gem1"));
		Assert.NotEqual(0f, block.transform.rotation.eulerAngles.y);
		Run("frames 31");
		Assert.True(block == null);
		Run("click block1(Clone)| click 1.78 1.2");
		// The click at (1.78,1.2) snaps the block to y 1.88 and adds 15 points, bringing the
		// figure to filled=4/4.
		Assert.Equal((1.78f, 1.88f, 30), ((float)Math.Round(X("shape_tri_1/block1(Clone)"), 2), (float)Math.Round(Find("shape_tri_1/block1(Clone)").transform.position.y, 2), Panel.currentPoints));
		Assert.Contains("filled=4/4", Run("dump shape_tri_1"));
	}

	[Fact]
	public void CompletionStoresOnlyABetterScoreShowsItsGemsAndAFigureFilledWithoutPointsFails() {
		// A stored best of 50 beats the completion's 30, so 50 stays stored and only the first gem
		// shows.
		Game(4, Prefs("shape_tri_1_points", 50));
		Assert.Equal("Best: 50", Text("Best"));
		FillTray();
		Run("click block2(Clone)| click Trash");
		Place("block3(Clone)");
		Place("block1(Clone)");
		Run("frames 250");
		Assert.Equal("30", Text("InlayLevelComplete(Clone)/Points"));
		Assert.Equal((true, false), (Active("InlayLevelComplete(Clone)/Gem1"), Active("InlayLevelComplete(Clone)/Gem2")));
		Assert.Equal(50, PlayerPrefs.GetInt("shape_tri_1_points"));
		Run("click Retry| frames 40");
		Assert.False(Active("InlayLevelComplete(Clone)"));
		Assert.Equal(("Best: 50", 0), (Text("Best"), Panel.currentPoints));

		Game(4);
		FillTray();
		// Trashing two blocks leaves the filled figure at -15 points, which fails it and stores no
		// score.
		Run("click block6(Clone)| click Trash| click block2(Clone)| click Trash");
		Place("block3(Clone)");
		Place("block1(Clone)");
		Run("frames 120");
		Assert.Equal("-15", Text("InlayLevelFailed(Clone)/Score"));
		Assert.False(Active("InlayLevelComplete(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("shape_tri_1_points"));
	}

	[Fact]
	public void AnAdDueOnCompletionKeepsThePanelButtonsBlockedUntilItClears() {
		// A stored counter of 3 makes the completion's ad check the fourth, which AdController's
		// rule lets through.
		Game(4, Prefs("ad_counter", 3));
		FillTray();
		Place("block3(Clone)");
		Place("block1(Clone)");
		Run("frames 120");
		string[] buttons = { "Menu", "Retry", "Next" };
		Assert.All(buttons, b => Assert.True(Blocked("InlayLevelComplete(Clone)/" + b)));
		Assert.True(Active("InlayLevelComplete(Clone)/Blocker"));
		Assert.DoesNotContain("Advertisement", Run("click Next| frames 100"));
		Assert.True(Active("InlayLevelComplete(Clone)"));
		Assert.Contains("Advertisement.Show", Run("frames 30"));
		Assert.Equal(0, PlayerPrefs.GetInt("ad_counter"));
		Assert.True(Blocked("InlayLevelComplete(Clone)/Menu"));
		Run("frames 60");
		Assert.All(buttons, b => Assert.False(Blocked("InlayLevelComplete(Clone)/" + b)));
		Assert.False(Active("InlayLevelComplete(Clone)/Blocker"));
		Run("click Menu| frames 30");
		Assert.True(Active("ListBack"));
	}

	[Fact]
	public void SecretCodesTakeTheLastSevenSecondFingerTapsWhileTheScoreChartShows() {
		Start();
		Assert.DoesNotContain("CODE", Run("touch 0 0 0|" + Code("1112343") + "| lift 0"));
		Run("click Tutorial| frames 30| click Tab4| touch 0 0 0");
		// A tap on a centre line breaks the code.
		Assert.DoesNotContain("CODE", Run(Code("111") + "| touch 1 0 4| lift 1|" + Code("2343")));
		// Earlier taps do not matter, and a held second finger counts once.
		Assert.Contains("SECRED CODE 1", Run(Code("4111234") + "| touch 1 5 -4| frames 5| lift 1"));
		// One finger alone counts nothing.
		Run("lift 0");
		// Quarter[q - '1'] turns a digit into its quarter, '3' - '1' giving index 2; each tap
		// lifts finger 0, so no second finger ever counts.
		Assert.DoesNotContain("CODE", Run(string.Join("|", "1114323".Select(q => "touch 0 " + Quarter[q - '1'] + "| lift 0"))));
	}

	[Fact]
	public void TrayAddsBlocksByTimeAndTapsUpToFourSlidesThemBySpeedAndFailsWhenItOverflows() {
		// Each case pairs a menu step with the tray speed and the frames between its second and
		// third blocks: 2 and 330 by default, 2.4 and 240 after Speed.
		foreach ((string menu, float speed, int pause) in new[] { ("frames 1", 2f, 330), ("click Speed", 2.4f, 240) }) {
			Game(4, menu: menu);
			BlocksPanel tray = Panel.blockPanel;
			Run("frames 30");
			float x = X("block1(Clone)");
			Run("frames 30");
			// Over 30 frames the block moves left by half the speed: 1 unit at 2, 1.2 at 2.4.
			Assert.Equal(speed / 2f, x - X("block1(Clone)"), 3);
			int[] arrivals = new int[4];
			for (int frame = 1; tray.listBlocks.Count < 3; frame++) {
				Run("frames 1");
				// Frames start at 1, so 0 marks a count not yet reached and only the first frame
				// of each count is kept.
				if (arrivals[tray.listBlocks.Count] == 0) arrivals[tray.listBlocks.Count] = frame;
			}
			Assert.InRange(arrivals[3] - arrivals[2], pause - 1, pause + 1);
			// A tap or a leftward swipe on the free tray adds a block, up to four.
			string swipe = "| press 6 -5.5| move 1 -5.5| release";
			Assert.Contains("click2", Run(swipe));
			// The click adds the fourth block, so the swipe after it finds the tray full and adds
			// nothing.
			Assert.DoesNotContain("click2", Run("click 3 -5.5" + swipe));
			Assert.Equal(4, tray.listBlocks.Count);
			while (!Active("InlayLevelFailed(Clone)")) Run("frames 1");
			ShapeBlock first = tray.listBlocks[0], last = tray.listBlocks.Last();
			// On failure the blocks are packed against the left border and the last one juts past
			// the right.
			Assert.Equal(tray.leftBorder.position.x, first.transform.position.x - first.collRadius, 3);
			Assert.True(last.transform.position.x + last.collRadius > tray.rightBorder.position.x);
		}
	}

	[Fact]
	public void HeldBlockTurnsByButtonRightClickSpaceAndASecondFingerLiftedOnEmptySpace() {
		Game(4);
		Assert.DoesNotContain("PlayOneShot", Run("click Rotate"));
		Run("click block1(Clone)");
		ShapeBlock block = InlayGamePanel.selectedBlock;
		int turns = block.currentRotation;
		Run("click Rotate| rightclick -5 0| key Space");
		// Rotate, a right click and Space each turn once; the modulo 6 shows six turns make a full
		// circle.
		Assert.Equal((turns + 3) % 6, block.currentRotation);
		Run("touch 0 -5 0| touch 1 5 3| lift 1");
		Assert.Equal((turns + 4) % 6, block.currentRotation);
		// A second finger lifted on the tray does not turn the block, and the block stays held
		// after finger 0 lifts.
		Run("touch 1 0 -5.5| lift 1| lift 0");
		Assert.Equal((turns + 4) % 6, block.currentRotation);
		Assert.Same(block, InlayGamePanel.selectedBlock);
	}
}
