// Rules of the shape sets, shape data and scores: organizers, ShapeDescriptor.ParseData, LostShapesData.
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in, PlayerPrefs and the organizers are static: these tests run one at a time.
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

[Collection("engine")]
public class OrganizerTests {
	static ShapesOrganizer[] Init() {
		Engine.Reset();
		ShapesOrganizer.InitOrganizers();
		return new ShapesOrganizer[] { ShapesTriangleOrganizer.triangleOrganizer, ShapesHexOrganizer.hexOrganizer, ShapesSquareOrganizer.squareOrganizer, ShapesGemOrganizer.gemOrganizer };
	}

	/// <summary>
	/// Looks the shape up through ShapesOrganizer.GetShapeDescriptor, so the tests call it only
	/// after Init.
	/// </summary>
	static int Count(string shape) => ShapesOrganizer.GetShapeDescriptor(shape).elementCount;

	/// <summary>
	/// Non-decreasing check where equal neighbours pass: counts 3, 3, 5 give true, 5, 3 gives
	/// false, and an empty or one-item list is true.
	/// </summary>
	static bool Ascending(string[] list) {
		for (int i = 1; i < list.Length; i++) {
			if (Count(list[i]) < Count(list[i - 1])) return false;
		}
		return true;
	}

	[Fact]
	public void ListsHoldParsedShapesOrderedByElementCountWithSquare13First() {
		ShapesOrganizer[] orgs = Init();
		Assert.Equal(new[] { 100, 12, 100, 100 }, orgs.Select(o => o.GetShapeList().Length));
		foreach (ShapesOrganizer org in orgs) {
			Assert.Equal(org.GetShapeList().Length, org.GetShapeList().Distinct().Count());
			foreach (string shape in org.GetShapeList()) {
				ShapeDescriptor desc = ShapesOrganizer.GetShapeDescriptor(shape);
				Assert.Equal(org.construct, desc.figureConstruct);
				Assert.Equal(desc.elementCount, desc.elements.GetLength(0));
			}
		}
		// Only hex and gem are checked for order; the triangle list's order is not asserted.
		Assert.True(Ascending(ShapesHexOrganizer.hexOrganizer.GetShapeList()));
		Assert.True(Ascending(ShapesGemOrganizer.gemOrganizer.GetShapeList()));
		// Square: 13 is swapped to the front of the sorted list; swapping it back sorts it again.
		string[] sqr = ShapesSquareOrganizer.squareOrganizer.GetShapeList();
		Assert.Equal("shape_sqr_13", sqr[0]);
		Assert.DoesNotContain("shape_sqr_25", sqr);
		Assert.DoesNotContain("shape_sqr_47", sqr);
		// Some index k must exist whose swap with the front yields an ascending list; k = 0 would
		// mean the list was already sorted with shape_sqr_13 in place.
		Assert.Contains(Enumerable.Range(0, sqr.Length), k => {
			string[] l = (string[])sqr.Clone();
			(l[0], l[k]) = (l[k], l[0]);
			return Ascending(l);
		});
	}

	[Fact]
	public void ScoresFollowElementCountsWithFixedSquareAndGemOverrides() {
		Init();
		foreach (string s in ShapesHexOrganizer.hexOrganizer.GetShapeList()) {
			// Hex scores are 15 points per element, so a 10-element shape gives 150.
			Assert.Equal(15 * Count(s), ShapesOrganizer.GetMaxPoints(s));
		}
		Assert.Equal(510, ShapesOrganizer.GetMaxPoints("shape_sqr_13"));
		Assert.Equal(1460, ShapesOrganizer.GetMaxPoints("shape_sqr_91"));
		Assert.Equal(590, ShapesOrganizer.GetMaxPoints("shape_sqr_90"));
		// These square ids have scores not given by the tiered formula and are skipped below; only
		// 13, 91 and 90 are asserted directly above.
		int[] fixedIds = { 13, 91, 92, 97, 77, 62, 102, 26, 31, 99, 70, 20, 14, 6, 1, 90 };
		foreach (string s in ShapesSquareOrganizer.squareOrganizer.GetShapeList().Where(s => !fixedIds.Any(i => s == "shape_sqr_" + i))) {
			int n = Count(s);
			// Three tiers by element count: under 25 at 15 each, 25 to 34 at 16, 35 and up at 17.
			// A 30-element square gives 480 and a 40-element one gives 680.
			Assert.Equal((n < 25 ? 15 : n < 35 ? 16 : 17) * n, ShapesOrganizer.GetMaxPoints(s));
		}
		foreach (string s in ShapesGemOrganizer.gemOrganizer.GetShapeList()) {
			int rate = s == "shape_gem_3" || s == "shape_gem_9" ? 16 : 15;
			Assert.Equal(rate * Count(s), ShapesOrganizer.GetMaxPoints(s));
		}
	}

	[Fact]
	public void BlockSetsShareTheCommonPrefixExceptGem20And23() {
		ShapesOrganizer[] orgs = Init();
		foreach (ShapesOrganizer org in orgs) {
			foreach (string shape in org.GetShapeList()) {
				Assert.All(ShapesOrganizer.shapeBlockSet[shape], b => Assert.Contains(b, Enumerable.Range(1, org.GetMaxBlockId()).Select(org.GetBlockName)));
			}
		}
		// Ids repeat, so the first five blocks are one of block 1, two of block 2 and two of block
		// 3.
		string[] prefix = { "1", "2", "2", "3", "3" };
		foreach (string shape in ShapesSquareOrganizer.squareOrganizer.GetShapeList()) {
			Assert.Equal(prefix.Select(i => "block_sqr" + i), ShapesOrganizer.shapeBlockSet[shape].Take(5));
		}
		foreach (string shape in ShapesGemOrganizer.gemOrganizer.GetShapeList().Where(s => s != "shape_gem_20" && s != "shape_gem_23")) {
			Assert.Equal(prefix.Select(i => "block_gem" + i), ShapesOrganizer.shapeBlockSet[shape].Take(5));
		}
		Assert.Equal(new[] { "block_gem1", "block_gem2", "block_gem2", "block_gem5", "block_gem6", "block_gem11" }, ShapesOrganizer.shapeBlockSet["shape_gem_20"]);
		Assert.Equal(new[] { "block_gem1", "block_gem2", "block_gem11" }, ShapesOrganizer.shapeBlockSet["shape_gem_23"]);
	}

	[Fact]
	public void NextShapeWalksTheListAndOnlyTheLastIsLast() {
		foreach (ShapesOrganizer org in Init()) {
			string[] list = org.GetShapeList();
			// Stops one short of the end so each consecutive pair is checked; the last shape is
			// asserted separately because it has no next.
			for (int i = 0; i + 1 < list.Length; i++) {
				Assert.False(org.IsLastShape(list[i]));
				Assert.Equal(list[i + 1], org.GetNextShape(ShapesOrganizer.GetShapeDescriptor(list[i])).shapeName);
			}
			Assert.True(org.IsLastShape(list[list.Length - 1]));
		}
	}

	[Fact]
	public void ParseDataReadsTriplesAndRejectsWrongCountOrMissingEnd() {
		ShapeDescriptor ok = new ShapeDescriptor();
		// DATA carries a row count (2), then that many triples, then END; FRAME here has no count
		// and still yields one triple.
		ok.ParseData("s Hex DATA 2 1 2 0 3 -4 1 END", "s Hex FRAME 5 6 7 END");
		Assert.Equal(ShapeFigure.FigureConstruct.Hex, ok.figureConstruct);
		Assert.Equal(new int[,] { { 1, 2, 0 }, { 3, -4, 1 } }, ok.elements);
		Assert.Equal(new int[,] { { 5, 6, 7 } }, ok.frame);
		// The cases are a count of 3 with only two triples, DATA without END, and FRAME without
		// END. A fault in either string leaves both arrays null.
		string[,] bad = {
			{ "s Hex DATA 3 1 2 0 3 -4 1 END", "s Hex FRAME 5 6 7 END" },
			{ "s Hex DATA 2 1 2 0 3 -4 1 X", "s Hex FRAME 5 6 7 END" },
			{ "s Hex DATA 2 1 2 0 3 -4 1 END", "s Hex FRAME 5 6 7 X" } };
		for (int i = 0; i < bad.GetLength(0); i++) {
			ShapeDescriptor d = new ShapeDescriptor();
			d.ParseData(bad[i, 0], bad[i, 1]);
			Assert.Null(d.elements);
			Assert.Null(d.frame);
		}
	}

	[Fact]
	public void GemsBackColorAndLocksFollowPoints() {
		Engine.Reset();
		ShapesOrganizer.shapePointsMap["t"] = 100;
		// With a maximum of 100, the samples show 120 and 100 give 3 gems, 99 and 71 give 2, 70
		// and 41 give 1, and 40 gives 0.
		Assert.Equal(new[] { 3, 3, 2, 2, 1, 1, 0 }, new[] { 120, 100, 99, 71, 70, 41, 40 }.Select(p => LostShapesData.GetDiamondsForPoints("t", p)));
		ShapeDescriptor t = new ShapeDescriptor { shapeName = "t" };
		int[] colors = new[] { 0, 1, 100 }.Select(p => { LostShapesData.SetPoints("t", p); return LostShapesData.GetBackColor(t); }).ToArray();
		// Back color is 0 at no points, 1 at a single point, and 2 at the full maximum of 100.
		Assert.Equal(new[] { 0, 1, 2 }, colors);

		Init();
		ShapesOrganizer.currentOrganizer = ShapesHexOrganizer.hexOrganizer;
		string[] list = ShapesHexOrganizer.hexOrganizer.GetShapeList();
		// Lock state comes from the current organizer's list: index 0 starts open, and scoring on
		// the shape at index 0 unlocks index 1 but not index 2.
		Assert.False(LostShapesData.IsShapeLocked(0));
		Assert.True(LostShapesData.IsShapeLocked(1));
		LostShapesData.SetPoints(list[0], 5);
		Assert.False(LostShapesData.IsShapeLocked(1));
		Assert.True(LostShapesData.IsShapeLocked(2));
	}
}
