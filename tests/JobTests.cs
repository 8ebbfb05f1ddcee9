// The game's jobs, one test each, played through the host as a player plays them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>A game on the host with the game's output captured. Any exception that the engine
/// stand-in prints, or any error that the host reports, fails the test.</summary>
public abstract class Play : IDisposable {
	/// <summary>
	/// The console writers are saved before the constructor redirects them so that Dispose can put
	/// them back; otherwise every later test would keep writing into this instance's buffers.
	/// </summary>
	readonly TextWriter stdout = Console.Out, stderr = Console.Error;
	/// <summary>
	/// Everything written to standard error collects here, and Run fails while it holds any text,
	/// so an error from an earlier command is also reported at the next Run.
	/// </summary>
	readonly StringWriter err = new StringWriter();
	/// <summary>
	/// Each temporary file made by Prefs is listed here and deleted in Dispose.
	/// </summary>
	readonly List<string> files = new List<string>();
	/// <summary>
	/// The same writer is handed to every new Host, so the game's output lands here, and Run cuts
	/// out only the part written during its own commands.
	/// </summary>
	protected readonly StringWriter log = new StringWriter();
	/// <summary>
	/// The host stays null until Start (or Game) creates it, so Run, FillTray and Place need one of
	/// those first.
	/// </summary>
	protected Host host;

	protected Play() {
		// xUnit creates a new instance for each test, so this redirection gives every test its own
		// capture.
		Console.SetOut(log);
		Console.SetError(err);
	}

	public void Dispose() {
		Console.SetOut(stdout);
		Console.SetError(stderr);
		// Deleting comes after the console is restored, so a failed delete still leaves the real
		// console in place.
		files.ForEach(File.Delete);
	}

	/// <summary>A saved-data file for --prefs holding the given ints (key, value, ...).</summary>
	protected string Prefs(params object[] ints) {
		string file = Path.GetTempFileName();
		files.Add(file);
		// Each key and value pair becomes one tab-separated line starting with i; for example,
		// Prefs("inlay_stage", 2) writes one line, and an odd last argument is dropped by the
		// integer division. Prefs() writes an empty file, which the tests use as a fresh save that
		// a later Start reads back.
		File.WriteAllLines(file, Enumerable.Range(0, ints.Length / 2).Select(i => "i\t" + ints[2 * i] + "\t" + ints[2 * i + 1]));
		return file;
	}

	/// <summary>A fresh host (the boot scene), then the start-up frames.</summary>
	protected void Start(string prefs = null, int frames = 60) {
		// A new Host is created on every call, so a test can call Start again with the same prefs
		// file to restart the game with what the first run saved.
		host = new Host(log, prefs);
		// With frames 0, no frame runs, which lets a test step the loader itself one frame at a
		// time.
		Run("frames " + frames);
	}

	/// <summary>Starts, runs the menu commands, seeds Random, picks the triangle stage and its first
	/// shape and closes the first tutorial: the game panel is in and its first block on the tray.</summary>
	protected void Game(int seed, string prefs = null, string menu = "frames 1") {
		Start(prefs);
		// The seed comes after the menu commands and before Play, so the random draws from then
		// on, such as which blocks land on the tray, repeat for the same seed; this is why tests
		// can name block3(Clone) and fixed click points.
		Run(menu + "| seed " + seed + "| click Play| frames 30| click StageTriangle| frames 30| click shape_tri_1| frames 30| click CloseFirstTutorial| frames 40");
	}

	/// <summary>Runs commands split by '|' and returns what they printed.</summary>
	protected string Run(string commands) {
		// The current log length marks where this call's output begins.
		int from = log.GetStringBuilder().Length;
		foreach (string c in commands.Split('|')) host.Run(c);
		string s = log.ToString().Substring(from);
		// This checks all standard-error text since the test began, not just this call's, and
		// shows that text as the failure message.
		Assert.True(err.ToString() == "", err.ToString());
		// The pattern matches "error:" or "unknown command:" at the start of any line of this
		// call's output, so a mistyped command fails the test instead of doing nothing.
		Assert.DoesNotMatch("(^|\n)(error|unknown command):", s);
		return s;
	}

	/// <summary>Three taps on the empty tray: with the first block, four blocks.</summary>
	protected void FillTray() => Run("click 2 -5.5| click 2 -5.5| click 2 -5.5| frames 30");

	protected static GameObject Find(string name) => Host.Find(name);
	/// <summary>
	/// Active gives false both when Find returns null and when it throws, so a test can ask about
	/// objects that may not exist.
	/// </summary>
	protected static bool Active(string name) {
		try {
			return Find(name) != null;
		} catch (Exception) {
			return false;
		}
	}
	/// <summary>
	/// Text needs the object to exist and to carry a tk2dTextMesh; otherwise it throws and fails
	/// the test.
	/// </summary>
	protected static string Text(string name) => Find(name).GetComponent<tk2dTextMesh>().text;
	protected static float X(string name) => Find(name).transform.position.x;
	/// <summary>
	/// The angle is rounded to one decimal before % 360, so 359.96 becomes 360.0 and then 0, which
	/// lets tests compare angles exactly with 0, 90, 180 or 270.
	/// </summary>
	protected static float Z(string name) => (float)Math.Round(Find(name).transform.localRotation.eulerAngles.z, 1) % 360;
	protected static bool Blocked(string name) => Find(name).GetComponent<Przycisk>().buttonDisabled;
	protected static InlayGamePanel Panel => LostShapes.GetInstance().inlayGamePanel;

	/// <summary>
	/// Code subtracts '1' from each digit to index this array; for example, "3" gives index 2,
	/// which is "touch 1 5 -4| lift 1".
	/// </summary>
	protected static readonly string[] Quarter = { "-5 4", "5 4", "5 -4", "-5 -4" };
	/// <summary>Taps of finger 1 (a second finger) in the screen quarters: 1 top left, 2 top right,
	/// 3 bottom right, 4 bottom left.</summary>
	protected static string Code(string quarters) => string.Join("|", quarters.Select(q => "touch 1 " + Quarter[q - '1'] + "| lift 1"));

	/// <summary>Picks the block and drops it on the first free cells that take it, turning it with
	/// Space when none do; each click puts the block's first cell on a figure cell.</summary>
	protected void Place(string block) {
		Run("click " + block);
		// The held block is read from the static selectedBlock, and the null check proves the
		// click picked it up.
		ShapeBlock held = InlayGamePanel.selectedBlock;
		Assert.NotNull(held);
		// The for-increment presses Space after each full pass over the figure's cells, so every
		// pass tries one more rotation, up to rotationSteps passes.
		for (int turn = 0; turn < held.rotationSteps; turn++, Run("key Space")) {
			// The first cell is read again on every pass because a turn changes its rotationId and
			// position.
			ShapeElement first = held.GetComponentsInChildren<ShapeElement>()[0];
			foreach (ShapeElement cell in Panel.currentShape.shapeElements) {
				// Occupied cells are skipped, and so are cells whose rotationId differs from the
				// block's first cell, since that orientation cannot sit on them.
				if (cell.shapeOccupy || cell.rotationId != first.rotationId) continue;
				// The click point is the block's current position moved by the offset from its
				// first cell's center to the target cell's center.
				Vector3 at = cell.transform.TransformPoint(cell.center) - first.transform.TransformPoint(first.center) + held.transform.position;
				// Invariant formatting keeps a decimal point in the coordinates whatever the
				// current culture, so a decimal comma can never reach the host's commands.
				Run(FormattableString.Invariant($"click {at.x} {at.y}"));
				// A drop the game refuses leaves blockPlaced false, and the loop goes on to the
				// next cell.
				if (held.blockPlaced) return;
			}
		}
		Assert.Fail(block + " fits nowhere");
	}
}

/// <summary>
/// xUnit never runs tests of one collection in parallel; these tests share the console redirection,
/// PlayerPrefs and the game's static instances.
/// </summary>
[Collection("engine")]
public class JobTests : Play {
	[Fact]
	public void StartUpLoadsInFourStagesThenShowsTheMenuAndRestoresTheSavedStage() {
		string prefs = Prefs();
		// A fresh, empty save and zero start frames let the loop below watch loading from the very
		// first frame.
		Start(prefs, 0);
		// Each check tells whether one loading stage has finished, in order: the worlds prefab,
		// the stage panel, the block dictionary, and the self-check log line.
		Func<bool>[] loaded = {
			() => Active("InlayWorlds(Clone)"),
			() => LostShapes.GetInstance().inlayStagePanel != null,
			() => LostShapes.GetInstance().blocksDictionary.Count > 0,
			() => log.ToString().Contains("Initialization[14,0]: Ok") };
		// Each stage takes exactly ten frames: after nine, only the earlier gems are lit and this
		// stage's check is still false; the tenth frame lights one more gem and makes the check
		// true.
		for (int stage = 0; stage < 4; stage++) {
			Run("frames 9");
			Assert.Equal(stage, Enumerable.Range(1, 4).Count(g => Active("LoaderGem" + g + "/GemFront")));
			Assert.False(loaded[stage]());
			Run("frames 1");
			Assert.Equal(stage + 1, Enumerable.Range(1, 4).Count(g => Active("LoaderGem" + g + "/GemFront")));
			Assert.True(loaded[stage]());
		}
		// The loader screen lasts one more ten-frame step after the fourth stage and disappears on
		// its tenth frame.
		Run("frames 9");
		Assert.True(Active("AppLoader"));
		Run("frames 1");
		Assert.False(Active("AppLoader"));
		Assert.Matches("Play: (exhale1|day1)", Run("frames 30"));
		Assert.True(Active("SceneryTri(Clone)"));
		// Picking Hex is saved into the prefs file, so the restart with the same file must come up
		// with the hex scenery and play button sprite.
		Run("click Play| frames 30| click StageHex| frames 15");
		Start(prefs);
		Assert.True(Active("SceneryHex(Clone)"));
		Assert.Equal("hex1", Find("PlayBase").GetComponent<tk2dSprite>().spriteName);
	}

	[Fact]
	public void MenuTogglesSoundMusicAndSpeedOpensOptionsAndLinksPlayAndExit() {
		Start();
		// Each tuple names a menu button, the marker shown while that option is off, and its
		// PlayerPrefs key.
		foreach ((string button, string off, string key) in new[] { ("Sound", "SoundOff", "soundfx"), ("Music", "MusicOff", "music") }) {
			// Two frames after a click, the marker is still growing; ten frames later it is at
			// full scale. The second click shrinks it and then removes it.
			Run("click " + button + "| frames 2");
			Assert.True(Find(off).transform.localScale.x < 1f);
			Run("frames 10");
			Assert.Equal(1f, Find(off).transform.localScale.x);
			Assert.Equal(0f, PlayerPrefs.GetFloat(key));
			Run("click " + button + "| frames 2");
			Assert.True(Find(off).transform.localScale.x < 1f);
			Run("frames 10");
			Assert.False(Active(off));
			Assert.Equal(1f, PlayerPrefs.GetFloat(key));
		}
		Run("click Speed| frames 30");
		// Speed mode 1 shows Fast and spreads Tri1 and Tri2 apart; mode 0 shows Slow and puts both
		// at -1.5.
		Assert.Equal((1, true, false), (PlayerPrefs.GetInt("speed_mode"), Active("Fast"), Active("Slow")));
		Assert.Equal(new[] { -2.5f, -0.5f }, new[] { X("Tri1"), X("Tri2") });
		Run("click Speed| frames 30");
		Assert.Equal((0, false, true), (PlayerPrefs.GetInt("speed_mode"), Active("Fast"), Active("Slow")));
		Assert.Equal(new[] { -1.5f, -1.5f }, new[] { X("Tri1"), X("Tri2") });
		// On the default platform, Rate only prints the store address; after "platform Android",
		// the buttons open addresses and Share starts an activity.
		string desktop = Run("click Options| click Rate");
		Assert.Contains("RATE THIS APP: market://details?id=", desktop);
		Assert.DoesNotContain("OpenURL", desktop);
		string android = Run("platform Android| click Rate| click MoreGames| click Share");
		Assert.Contains("OpenURL: market://details?id=", android);
		Assert.Contains("OpenURL: market://search?q=pub:", android);
		Assert.Contains("AndroidJavaObject.Call startActivity", android);
		// A second Options click closes the options, so Rate is gone.
		Run("click Options");
		Assert.False(Active("Rate"));
		Run("click Play| frames 30");
		Assert.True(Active("StageTriangle"));
		Assert.False(Active("MenuPanel"));
		Run("click StageBack| frames 30| click Exit");
		// Exit sets the host's Quit flag and prints the farewell line.
		Assert.True(host.Quit);
		Assert.Contains("Bye bye.", log.ToString());
	}

	/// <summary>
	/// Stage joins a stage button's title, points and gems, for example "Triangle 50 2/300".
	/// </summary>
	static string Stage(string b) => Text(b + "/Title") + " " + Text(b + "/Points") + " " + Text(b + "/Gems");

	[Fact]
	public void StagePanelShowsTheStagesAndLoadsTheChosenOne() {
		// The only saved score is 50 on the first triangle shape, so only the triangle stage shows
		// points and gems.
		Start(Prefs("shape_tri_1_points", 50));
		Run("click Play| frames 30");
		Assert.Equal("Triangle 50 2/300", Stage("StageTriangle"));
		Assert.Equal("Hex 0 0/36", Stage("StageHex"));
		Assert.Equal("Square 0 0/300", Stage("StageSquare"));
		Assert.Equal("Diamond 0 0/300", Stage("StageDiamond"));
		Run("click StageBack| frames 30");
		Assert.True(Active("Play"));
		Assert.False(Active("StageHex"));
		// One frame after choosing a stage, the fade is up and the old scenery remains; ten frames
		// later the fade is gone and the hex scenery has replaced it.
		Run("click Play| frames 30| click StageHex| frames 1");
		Assert.True(Active("LoadingFade"));
		Assert.True(Active("SceneryTri(Clone)"));
		Run("frames 10");
		Assert.False(Active("LoadingFade"));
		Assert.True(Active("SceneryHex(Clone)"));
		Assert.False(Active("SceneryTri(Clone)"));
		WorldManager world = LostShapes.GetInstance().worldManager;
		// The tutorial and score chart are rebuilt from the hex prefabs when the stage changes.
		Assert.Equal("TutorialHex(Clone)", world.tutorialTab.transform.GetChild(0).name);
		Assert.Equal("TutorialHex(Clone)", world.tutorialFirstPanel.transform.GetChild(3).name);
		Assert.Equal("block_hex1(Clone)", LostShapes.GetInstance().inlayScoreChart.transform.GetChild(0).GetChild(0).name);
		string first = ShapesHexOrganizer.hexOrganizer.GetShapeList()[0];
		Assert.Equal("001", Text("ShapesRoot/" + first + "/Number"));
		Assert.Equal(1, PlayerPrefs.GetInt("inlay_stage"));
		Run("frames 30");
		Assert.False(Active("InlayStagePanel(Clone)"));
	}

	[Fact]
	public void ShapeListPagesShowsLocksAndJumpsAndOpensAShape() {
		Start(Prefs("shape_tri_1_points", 60));
		Run("click Play| frames 30| click StageTriangle| frames 30");
		// A score of 60 shows the third gem and unlocks the next shape, while the third shape
		// stays locked.
		Assert.Equal("001 60", Text("shape_tri_1/Number") + " " + Text("shape_tri_1/Score"));
		Assert.True(Active("shape_tri_1/Gem3"));
		Assert.Equal((false, false, true), (Active("shape_tri_1/Lock"), Active("shape_tri_2/Lock"), Active("shape_tri_3/Lock")));
		// Over 150 frames, the height gap between two neighbouring jumpers goes above 0.4, so they
		// do not bounce in step.
		float[] jumps = Enumerable.Range(0, 150).Select(_ => {
			Run("frames 1");
			return Find("shape_tri_2/Jumper").transform.localPosition.y - Find("shape_tri_1/Jumper").transform.localPosition.y;
		}).ToArray();
		Assert.True(jumps.Max() > 0.4f);
		// The page number changes at once, but ShapesRoot glides and rests at -30 for page 2 and
		// -50 for page 3.
		Run("scroll -1");
		Assert.Equal("2", Text("Page"));
		Assert.True(X("ShapesRoot") > -20f);
		Run("frames 20");
		Assert.Equal(-30f, X("ShapesRoot"));
		Assert.False(Active("shape_tri_1"));
		// Dragging the finger from x 5 to x -3 moves the list by the same -8, from -30 to -38;
		// letting go there snaps it on to the next page.
		Run("press 5 0| move -3 0");
		Assert.Equal(-38f, X("ShapesRoot"), 3);
		Run("release| frames 20");
		Assert.Equal("3", Text("Page"));
		Assert.Equal(-50f, X("ShapesRoot"));
		// Tapping a locked shape shakes its lock, which comes back to 0 within 20 frames, and no
		// game opens.
		Run("scroll 1| scroll 1| frames 20| click shape_tri_3| frames 3");
		Assert.NotEqual(0f, Z("shape_tri_3/Lock"));
		Run("frames 20");
		Assert.Equal(0f, Z("shape_tri_3/Lock"));
		Assert.False(Active("GamePanel"));
		Run("click ListBack| frames 30");
		Assert.True(Active("StageTriangle"));
		Assert.False(Active("ListBack"));
		Run("click StageTriangle| frames 30| click shape_tri_2| frames 5");
		Assert.True(Active("CloseFirstTutorial"));
		Assert.False(Active("GamePanel"));
		Run("click CloseFirstTutorial| frames 40");
		Assert.True(Active("GamePanel/shape_tri_2"));
	}

	[Fact]
	public void GameShowsTheFigureAndScoresABlockTurnedAndDroppedOnIt() {
		// With seed 3, the first figure sits at (0.34, 1.88) with four empty cells.
		Game(3);
		string game = Run("dump GamePanel");
		Assert.Contains("FigureBack (0.34, 1.88) mesh=48 vertices", game);
		Assert.Contains("shape_tri_1 (0.34, 1.88) figure TriDefault filled=0/4", game);
		float x = X("block3(Clone)");
		Run("frames 10");
		// Tray blocks slide left on their own.
		Assert.True(X("block3(Clone)") < x);
		Run("click block3(Clone)| click Rotate| click Rotate");
		Assert.Equal("block3(Clone) 3", InlayGamePanel.selectedBlock.name + " " + InlayGamePanel.selectedBlock.currentRotation);
		// This point takes block3 in rotation 3 and fills three of the four cells, worth 45 points
		// and two gems.
		Assert.Contains("PlayOneShot: place", Run("click 1.06 2.31| frames 60"));
		Assert.Contains("filled=3/4", Run("dump shape_tri_1"));
		Assert.Equal("45", Text("GamePanel/Points"));
		Assert.Equal((true, true, false), (Active("GamePanel/Gem1"), Active("GamePanel/Gem2"), Active("GamePanel/Gem3")));
		// The newly lit gem is still scaled up, at 1.05.
		Assert.Equal(1.05f, Find("GamePanel/Gem2").transform.localScale.x, 2);
	}

	[Fact]
	public void FilledFigureCompletesStoresItsScoreUnlocksTheNextAndGoesOn() {
		// With seed 4, a full tray holds block3 and block1, which together fill the figure.
		Game(4);
		FillTray();
		Place("block3(Clone)");
		Place("block1(Clone)");
		Assert.Contains("PlayOneShot: success_playful_22", log.ToString());
		// The completion panel appears between 119 and 150 frames after the fill, counts its
		// points up, and shows 60 a hundred frames later; the score is saved.
		Run("frames 119");
		Assert.False(Active("InlayLevelComplete(Clone)"));
		Run("frames 31");
		Assert.InRange(int.Parse(Text("InlayLevelComplete(Clone)/Points")), 1, 59);
		Run("frames 100");
		Assert.Equal("60", Text("InlayLevelComplete(Clone)/Points"));
		Assert.True(Active("InlayLevelComplete(Clone)/Gem3"));
		Assert.Equal(60, PlayerPrefs.GetInt("shape_tri_1_points"));
		Run("click Next| frames 40");
		Assert.False(Active("InlayLevelComplete(Clone)"));
		// Next opens the second triangle shape, which has eight cells.
		Assert.Contains("shape_tri_2 (1.78, 1.88) figure TriDefault filled=0/8", Run("dump GamePanel"));
		Run("click Pause| frames 30| click Menu| frames 30");
		Assert.Equal((false, true), (Active("shape_tri_2/Lock"), Active("shape_tri_3/Lock")));
	}

	[Fact]
	public void PauseResumesRetriesOrLeavesAndAFailedLevelOffersRetryAndMenu() {
		// While paused, the tray blocks stop sliding; after Resume they move again.
		Game(3);
		Run("click Pause| frames 30");
		Assert.True(Active("InlayLevelPause(Clone)"));
		float x = X("block3(Clone)");
		Run("frames 30");
		Assert.Equal(x, X("block3(Clone)"));
		Run("click Resume| frames 30");
		Assert.False(Active("InlayLevelPause(Clone)"));
		Assert.True(X("block3(Clone)") < x);
		Place("block3(Clone)");
		// Pausing and resuming keeps the score and gems, while Retry clears the points and the
		// figure.
		Run("click Pause| click Resume| frames 30");
		Assert.Equal((true, true, false), (Active("GamePanel/Gem1"), Active("GamePanel/Gem2"), Active("GamePanel/Gem3")));
		Run("click Pause| click Retry| frames 40");
		Assert.False(Active("InlayLevelPause(Clone)"));
		Assert.Equal(0, Panel.currentPoints);
		Assert.Contains("filled=0/4", Run("dump shape_tri_1"));
		Run("click Pause| click Menu| frames 30");
		Assert.True(Active("ListBack"));
		Assert.False(Active("InlayLevelPause(Clone)"));
		Run("click shape_tri_1| frames 40");
		ShapeBlock trashed = Panel.blockPanel.listBlocks[0];
		// After the first tray block is trashed and 1700 frames pass, the failed panel shows that
		// block's points as a negative score.
		Run("click " + trashed.name + "| click Trash| frames 1700");
		Assert.Equal("-" + trashed.blockPoints, Text("InlayLevelFailed(Clone)/Score"));
		Run("click Retry| frames 40");
		Assert.False(Active("InlayLevelFailed(Clone)"));
		Assert.Equal(0, Panel.currentPoints);
		// After Retry, the same wait fails the level again, and Menu goes back to the shape list.
		Run("frames 1700| click Menu| frames 30");
		Assert.True(Active("ListBack"));
	}

	/// <summary>
	/// Single throws unless exactly one tab has both its page and its selected marker showing,
	/// which fails the test.
	/// </summary>
	static int Tab() => Enumerable.Range(1, 4).Single(i => Active("Page" + i) && Active("Tab" + i + "/Selected"));

	[Fact]
	public void TutorialChangesTabsByButtonAndSwipeClosesAndTurnsItsHintByTheStage() {
		// Saved stage 2 is the stage that setWorldConstruct Square also saves.
		Start(Prefs("inlay_stage", 2));
		Run("click Tutorial| frames 30");
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_displayed"));
		Assert.Equal(1, Tab());
		Run("click Tab3");
		Assert.Equal(3, Tab());
		// A left swipe moves to the next tab and stops at tab 4; a right swipe goes back one.
		Run("press 3 0| move -3 0| release");
		Assert.Equal(4, Tab());
		Run("press 3 0| move -3 0| release");
		Assert.Equal(4, Tab());
		Run("press -3 0| move 3 0| release");
		Assert.Equal(3, Tab());
		Run("click Tab1");
		HashSet<float> steps = new HashSet<float>();
		// The hint shape's angle is sampled only while the Touch hand shows, and over 250 frames
		// it must take exactly the four right angles.
		for (int i = 0; i < 250; i++) {
			Run("frames 1");
			if (Active("Touch")) steps.Add(Z("HintShape"));
		}
		Assert.Equal(new[] { 0f, 90f, 180f, 270f }, steps.OrderBy(a => a));
		Run("click CloseTutorial| frames 30");
		Assert.True(Active("Play"));
		Assert.False(Active("TutorialPanel"));
	}

	[Fact]
	public void ScoreChartListsTheStageBlocksByPointsWithTheirGold() {
		Start();
		string chart = Run("click Tutorial| frames 30| click Tab4| dump ChartEntries");
		// The chart must list 13 blocks in ascending points, each labelled with its own points and
		// showing the gold_tri sprite.
		int[] points = Regex.Matches(chart, "block points=(\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.Equal(13, points.Length);
		Assert.Equal(points.OrderBy(p => p), points);
		Assert.Equal(points, Regex.Matches(chart, "text=\"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)));
		Assert.Equal(13, Regex.Matches(chart, "sprite=gold_tri").Count);
	}

	[Fact]
	public void SecretCodesGiveEveryShapePointsOrResetThemAndTheTutorial() {
		Start();
		// Finger 0 stays down while the codes are tapped with finger 1.
		Run("click Tutorial| frames 30| click Tab4| touch 0 0 0");
		Assert.Contains("SECRED CODE 1", Run(Code("1112343")));
		string[] shapes = ShapesOrganizer.currentOrganizer.GetShapeList();
		// After code 1, each shape's maximum, rounded down to tens, is 30, 40, 50 or 60 above its
		// points; for example, a maximum of 95 rounds to 90 and allows points of 30 to 60.
		Assert.All(shapes, s => Assert.Contains(ShapesOrganizer.GetMaxPoints(s) / 10 * 10 - LostShapesData.GetPoints(s), new[] { 30, 40, 50, 60 }));
		Assert.Contains("SECRET CODE 2", Run(Code("1114323")));
		Assert.All(shapes, s => Assert.Equal(0, LostShapesData.GetPoints(s)));
		// Code 2 also clears tutorial_displayed, so the tutorial counts as unseen again.
		Assert.Equal(0, PlayerPrefs.GetInt("tutorial_displayed"));
	}

	[Fact]
	public void MusicPlaysTheMenuThenTheGameRangeWithACrossFadeSoundsPlayAndVolumesAreSaved() {
		string prefs = Prefs();
		Start(prefs, 0);
		// Seeding before the first frames makes the menu track pick repeatable.
		Run("seed 4| frames 90");
		AudioSource music = LostShapes.GetInstance().sounds.musicSource;
		Assert.Contains(music.clip.name, new[] { "exhale1", "day1" });
		Run("click Play| frames 30| click StageTriangle| frames 30| click shape_tri_1| frames 30");
		// Three frames after the tutorial closes, the menu music is fading below 0.6; after 40
		// more, a game track plays at 0.7.
		string clicks = Run("click CloseFirstTutorial| frames 3");
		Assert.Contains("PlayOneShot: glossy_click_27", clicks);
		Assert.True(music.volume < 0.6f);
		Run("frames 40");
		Assert.Contains(music.clip.name, new[] { "moonlight1", "peaceful1", "venus1" });
		Assert.Equal((true, 0.7f), (music.isPlaying, music.volume));
		// Picking a block plays click1, and Space then plays the rotate sound after it.
		Assert.Matches("click1(.|\n)*rotate", Run("click block3(Clone)| key Space"));
		Assert.Contains("PlayOneShot: place", Run("click 1.06 2.31"));
		// Each restart reads the prefs the last run saved, so Sound is off before Music is turned
		// off, and the final start has every volume at 0.
		foreach (string toggle in new[] { "Sound", "Music" }) {
			Start(prefs);
			Run("click " + toggle);
		}
		Start(prefs);
		Sounds sounds = LostShapes.GetInstance().sounds;
		Assert.Equal((0f, 0f, 0f), (sounds.GetSoundVolume(), sounds.GetMusicVolume(), sounds.musicSource.volume));
		Assert.True(Active("SoundOff") && Active("MusicOff"));
	}

	[Fact]
	public void EditorToolsRunInPlay() {
		Game(4);
		// The manifest call empties the figure, and the visual call rebuilds its four cells.
		Run("call shape_tri_1 ShapeFigure generateShapeManifest true| frames 1");
		Assert.Equal(0, Panel.currentShape.transform.childCount);
		Run("call shape_tri_1 ShapeFigure generateVisualShape true| frames 1");
		Assert.Equal(4, Panel.currentShape.transform.childCount);
		string data = Run("call shape_tri_1 ShapeFigure printShapeData true| frames 1");
		Assert.Contains("\"" + ShapesTriData.TRI_DATA[0] + "\",", data);
		Assert.Contains("\"" + ShapesTriData.TRI_DATA[1] + "\",", data);
		string gems = Run("call shape_tri_1 ShapeFigure printTestData true| frames 1");
		// Eleven is the length of "GemPattern:"; the rest is split on any whitespace into numbers.
		int[] n = gems.Substring(gems.IndexOf("GemPattern:") + 11).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
		// The numbers come in triples, where the third number must equal GetRotationId of the
		// first two.
		Assert.True(n.Length > 300 && n.Length % 3 == 0);
		for (int i = 0; i < n.Length; i += 3) Assert.Equal(ShapesGemOrganizer.GetRotationId(n[i], n[i + 1]), n[i + 2]);
		Assert.Equal(24, Regex.Matches(Run("call shape_tri_1 ShapeElement drawDebugLines true| frames 1"), "DrawLine").Count);
		Vector2[] centers = Panel.currentShape.shapeElements.Select(e => e.center).ToArray();
		// After the centers are zeroed, initCenterPosition must work out the same centers again.
		Run("call shape_tri_1 ShapeElement center 0,0| call shape_tri_1 ShapeElement initCenterPosition true| frames 1");
		Assert.Equal(centers, Panel.currentShape.shapeElements.Select(e => e.center));
		Run("call ShapeRandomizer ShapeRandomizer generateShape true| frames 1");
		Assert.Equal(150, Find("ShapeRandomizer").transform.childCount);
		// Choosing Square saves stage 2.
		Run("call AppDistro AppDistro setWorldConstruct Square| frames 1");
		Assert.Equal(2, PlayerPrefs.GetInt("inlay_stage"));
		Run("call SceneryTri(Clone) SceneCustomizer setBlue true| frames 1");
		Assert.Equal(new Color(162f / 255f, 215f / 255f, 233f / 255f), Find("Sky").GetComponent<tk2dSprite>().color);
		Run("call SceneryTri(Clone) SceneCustomizer setOrange true| frames 1");
		Assert.Equal(new Color(228f / 255f, 125f / 255f, 38f / 255f), Find("Sky").GetComponent<tk2dSprite>().color);
	}

	[Fact]
	public void EffectsAndAnimatorsMoveFadeAndTurn() {
		Game(4);
		FillTray();
		// Finger 0 presses the tray block and then moves away before lifting, which starts the
		// selection ring pulsing.
		Run("touch 0 " + X("block6(Clone)") + " -5.5| touch 0 0 -1| lift 0");
		float[] ring = Enumerable.Range(0, 90).Select(_ => {
			Run("frames 1");
			return Find("SelectionRing").transform.localScale.x;
		}).ToArray();
		// The ring pulses between about 1.05 and 1.45, never changing by 0.05 or more in one
		// frame.
		Assert.True(ring.Min() < 1.05f && ring.Max() > 1.45f);
		Assert.All(ring.Zip(ring.Skip(1), (a, b) => Math.Abs(a - b)), d => Assert.True(d < 0.05f));
		Run("touch 0 2 -5.5| lift 0");
		Place("block3(Clone)");
		Place("block1(Clone)");
		float y = Find("shape_tri_1/block3(Clone)").transform.position.y;
		// The "-" target calls a static method; the explosion prints the blink sound and 120,
		// lifts block3 and then removes it.
		string score = Run("call - EffectExplode ProcessBlockExposion shape_tri_1 shape_tri_1/block1(Clone) shape_tri_1/block1(Clone).occupiedElements| frames 20");
		Assert.Contains("PlayOneShot: blink\n120", score.Replace("\r", ""));
		Assert.True(Find("shape_tri_1/block3(Clone)").transform.position.y > y);
		Run("frames 45");
		Assert.False(Active("shape_tri_1/block3(Clone)"));
		// Over 600 frames, the Sun turns 400 degrees and the Wheel 1000, checked modulo 360, while
		// the clouds drift within fixed bounds.
		float sun = Z("Sun"), wheel = Z("Wheel");
		Vector3[] clouds = Enumerable.Range(0, 600).Select(_ => {
			Run("frames 1");
			return new Vector3(Find("Clouds1").transform.localPosition.x, Find("Clouds2").transform.localPosition.x, Find("Clouds2").transform.localPosition.y);
		}).ToArray();
		Assert.Equal((sun + 400f) % 360f, Z("Sun"), 0);
		Assert.Equal((wheel + 1000f) % 360f, Z("Wheel"), 0);
		Assert.True(clouds.Max(c => Math.Abs(c.x)) is > 3.9f and < 4.05f);
		Assert.True(clouds.All(c => Math.Abs(c.y) < 4.05f && Math.Abs(c.z - 2.5f) < 2.05f) && clouds.Select(c => c.y).Distinct().Count() > 500);
		// An added EffectVanish fades the Sun to about half alpha in 30 frames and removes it 33
		// frames later.
		Run("call Sun GameObject AddComponent<EffectVanish>| frames 30");
		Assert.InRange(Find("Sun").GetComponent<tk2dSprite>().color.a, 0.4f, 0.6f);
		Run("frames 33");
		Assert.False(Active("Sun"));
		// Over 1300 frames, BlockRotate flips each of the second shape's eight cells at least
		// once.
		Run("click Next| frames 40| call - BlockRotate AddBlockRotate shape_tri_2");
		HashSet<ShapeElement> turned = new HashSet<ShapeElement>();
		for (int i = 0; i < 130; i++) {
			Run("frames 10");
			turned.UnionWith(Panel.currentShape.shapeElements.Where(e => e.transform.localRotation.eulerAngles.y > 1f));
		}
		Assert.Equal(8, turned.Count);
	}

	[Fact]
	public void LongRunSlidesTheFigureLeftUpToTheAnchorAndResets() {
		Game(4);
		// In long-run mode, the figure slides left until its left border rests at -9.5; ResetRun
		// removes it and empties the list.
		Run("call GamePanel InlayLongRun figuresList shape_tri_1| call GamePanel InlayLongRun longRunMode true| frames 60");
		Assert.Equal(-0.66f, X("shape_tri_1"), 2);
		Run("frames 600");
		Assert.Equal(-9.5f, Panel.currentShape.GetLeftBorder(), 3);
		Assert.Contains("longrun figures=1", Run("dump GamePanel"));
		Run("call GamePanel InlayLongRun ResetRun| frames 1");
		Assert.False(Active("shape_tri_1"));
		Assert.Contains("longrun figures=0", Run("dump GamePanel"));
	}

	[Fact]
	public void UtilitiesAnswerThroughCalls() {
		Game(4);
		// The first two result lines are the triangulation indices and the values sorted by keys;
		// the random pick lies in 0 to 3, and the four collision checks follow.
		string o = Run("call - Triangulator Triangulate 0,0;4,0;4,3;0,3| call - InlayUtils sortListByPoints 10,20,30 3,1,2| call - BalancedRandom ResetRandomizer| call - BalancedRandom Get 4| call shape_tri_1 ShapeElement CollisionCheck 0.34,1.89");
		string[] lines = o.Replace("\r", "").Split('\n').Where(l => l != "" && !l.StartsWith("> ")).ToArray();
		Assert.Equal(new[] { "3 2 1 1 0 3", "20 30 10" }, lines.Take(2));
		Assert.InRange(int.Parse(lines[2]), 0, 3);
		Assert.Equal(new[] { "False", "True", "False", "False" }, lines.Skip(3));
	}

	[Fact]
	public void StartUpSelfCheckLogsWhetherEverySoundSlotIsFilled() {
		Start(null, 40);
		Assert.Contains("Initialization[14,0]: Ok", log.ToString());
		// This host is created without a prefs file; registering a null blink sound makes the next
		// start-up self-check report Failed.
		host = new Host(log);
		Resources.Register("Sounds/blink", null);
		Assert.Contains("Initialization[5,2]: Failed", Run("frames 40"));
	}
}
