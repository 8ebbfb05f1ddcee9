/*
 * Supplies the gem variant of the shape organizer: it names 100 gem shapes and 14 block ids,
 * returns the gem data table, and fills the base class's per-shape block lists and score map.
 * Customize orders the shape names using each shape's element count, InitShapesBlocks gives each
 * shape its block list, and InitScore changes two scores after base scoring. Static helpers map
 * (k, w) grid coordinates to rows, halves, centered positions and a rotation id, and
 * PrintPatternManifest logs that mapping.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShapesGemOrganizer : ShapesOrganizer {
	public static ShapesGemOrganizer gemOrganizer;
	public const int MAX_GEM_BLOCKS = 14;
	public const string GEM_SHAPE_PREFIX = "shape_gem_";
	public const string GEM_BLOCK_PREFIX = "block_gem";

	/// <summary>
	/// Shape ids run from 1 to this count, and Customize, InitShapesBlocks and GetShapesCount all
	/// rely on it.
	/// </summary>
	private const int MAX_GEM_SHAPES = 100;

	public ShapesGemOrganizer ()
	{
		construct = ShapeFigure.FigureConstruct.Diamond;
	}

	public override void Customize ()
	{
		int[] elementCounts = new int[MAX_GEM_SHAPES];
		int index;
		int[] allIds = new int[MAX_GEM_SHAPES];
		index = 0;
		// Ids start at 1 while array slots start at 0, so index trails i by one: slot 0 holds id 1
		// and that shape's element count.
		for (int i = 1; i <= MAX_GEM_SHAPES; i++) {
			allIds [index] = i;
			elementCounts [index] = GetShapeDescriptor (GetShapeName (i)).elementCount;
			index++;
		}
		// Each shape's place in shapeList comes from this sorted order, not from its id.
		allIds = InlayUtils.sortListByPoints (allIds, elementCounts);
		shapeList = new string[allIds.Length];
		for (int i = 0; i < shapeList.Length; i++) {
			shapeList [i] = GetShapeName (allIds [i]);
		}
	}
	
	public override void InitShapesBlocks ()
	{
		// Each call goes through the override below, which puts 1, 2, 2, 3, 3 in front, so shape 1
		// ends up with 1, 2, 2, 3, 3, 1, 9.
		AssignBlocks (1, new int[] { 1, 9 });
		AssignBlocks (2, new int[] { 9 });
		AssignBlocks (3, new int[] { 2, 2, 3, 3, 9 });
		AssignBlocks (4, new int[] { 7, 7, 9 });
		AssignBlocks (5, new int[] { 5, 6, 10, 10 });
		AssignBlocks (6, new int[] { 7, 9 });
		AssignBlocks (7, new int[] { 4, 7, 9, 10 });
		AssignBlocks (8, new int[] { 9 });
		AssignBlocks (9, new int[] { 1, 2, 2, 5, 5 });
		AssignBlocks (10, new int[] { 6, 10, 10 });
		AssignBlocks (11, new int[] { 6, 13, 14 });
		AssignBlocks (12, new int[] { 6, 6, 9 });
		AssignBlocks (13, new int[] { 9, 13, 14 });
		AssignBlocks (14, new int[] { 4, 7 });
		AssignBlocks (15, new int[] { 4, 4, 6, 9 });
		AssignBlocks (16, new int[] { 13, 14 });
		AssignBlocks (17, new int[] { 8, 5, 5 });
		AssignBlocks (18, new int[] { 4, 7, 9 });
		AssignBlocks (19, new int[] { 9, 10 });
		// Calling base directly skips that prefix, so shape 20 gets exactly 1, 2, 2, 5, 6, 11, and
		// shape 23 likewise gets 1, 2, 11.
		base.AssignBlocks (20, new int[] { 1, 2, 2, 5, 6, 11 });
		AssignBlocks (21, new int[] { 5, 6, 10, 10 });
		AssignBlocks (22, new int[] { 2, 9, 11 });
		base.AssignBlocks (23, new int[] { 1, 2, 11 });
		AssignBlocks (24, new int[] { 9, 11 });
		AssignBlocks (25, new int[] { 5, 6, 11, 11 });
		AssignBlocks (26, new int[] { 1, 2, 3, 9, 9, 13, 14 });
		AssignBlocks (27, new int[] { 4, 6, 10 });
		AssignBlocks (28, new int[] { 4, 9 });
		AssignBlocks (29, new int[] { 4, 7, 8, 9 });
		AssignBlocks (30, new int[] { 4, 9 });
		AssignBlocks (31, new int[] { 5, 8 });
		AssignBlocks (32, new int[] { 10, 10 });
		AssignBlocks (33, new int[] { 5, 6, 8, 9 });
		AssignBlocks (34, new int[] { 4, 6, 7, 9 });
		AssignBlocks (35, new int[] { 4, 6, 7, 9 });
		AssignBlocks (36, new int[] { 4, 7, 9 });
		AssignBlocks (37, new int[] { 5, 8, 9 });
		AssignBlocks (38, new int[] { 4, 5, 8 });
		AssignBlocks (39, new int[] { 4, 6, 7, 9, 10 });
		AssignBlocks (40, new int[] { 1, 5, 9 });
		AssignBlocks (41, new int[] { 5, 5 });
		AssignBlocks (42, new int[] { 9, 11 });
		AssignBlocks (43, new int[] { 7, 10 });
		AssignBlocks (44, new int[] { 4, 6, 7 });
		AssignBlocks (45, new int[] { 4, 7, 9 });
		AssignBlocks (46, new int[] { 6, 9, 11 });
		AssignBlocks (47, new int[] { 4, 7, 10 });
		AssignBlocks (48, new int[] { 4, 6, 9 });
		AssignBlocks (49, new int[] { 4, 11, 11 });
		AssignBlocks (50, new int[] { 4, 6, 7, 9 });
		AssignBlocks (51, new int[] { 6, 4, 10 });
		AssignBlocks (52, new int[] { 5, 6, 10 });
		AssignBlocks (53, new int[] { 7, 10 });
		AssignBlocks (54, new int[] { 5, 10 });
		AssignBlocks (55, new int[] { 1, 3, 13, 14 });
		AssignBlocks (56, new int[] { 1, 2, 3, 5, 5, 6, 10, 10 });
		AssignBlocks (57, new int[] { 5, 6, 9, 10 });
		AssignBlocks (58, new int[] { 5, 5 });
		AssignBlocks (59, new int[] { 6, 9, 10 });
		AssignBlocks (60, new int[] { 6, 10 });
		AssignBlocks (61, new int[] { 6, 8, 9, 9 });
		AssignBlocks (62, new int[] { 6, 6, 9 });
		AssignBlocks (63, new int[] { 4, 9 });
		AssignBlocks (64, new int[] { 5, 10 });
		AssignBlocks (65, new int[] { 4, 6, 9 });
		AssignBlocks (66, new int[] { 5, 7, 10 });
		AssignBlocks (67, new int[] { 4, 9 });
		AssignBlocks (68, new int[] { 6, 8, 9 });
		AssignBlocks (69, new int[] { 8, 8 });
		AssignBlocks (70, new int[] { 4, 5 });
		AssignBlocks (71, new int[] { 6, 9 });
		AssignBlocks (72, new int[] { 1, 2, 3, 4, 6, 10 });
		AssignBlocks (73, new int[] { 4, 5, 6 });
		AssignBlocks (74, new int[] { 6, 9, 10 });
		AssignBlocks (75, new int[] { 4, 7, 9 });
		AssignBlocks (76, new int[] { 4, 9 });
		AssignBlocks (77, new int[] { 5, 5, 5, 6 });
		AssignBlocks (78, new int[] { 13, 14 });
		AssignBlocks (79, new int[] { 4, 5, 6, 7, 9, 10 });
		AssignBlocks (80, new int[] { 5, 6, 6, 7, 9 });
		AssignBlocks (81, new int[] { 9 });
		AssignBlocks (82, new int[] { 4, 7 });
		AssignBlocks (83, new int[] { 4, 6, 7, 9 });
		AssignBlocks (84, new int[] { 6, 9 });
		AssignBlocks (85, new int[] { 5, 5, 6 });
		AssignBlocks (86, new int[] { 7, 9 });
		AssignBlocks (87, new int[] { 5, 6, 9 });
		AssignBlocks (88, new int[] { 6, 8, 9 });
		AssignBlocks (89, new int[] { 2, 2, 3, 5, 9, 9 });
		AssignBlocks (90, new int[] { 4, 6, 11 });
		AssignBlocks (91, new int[] { 7, 12 });
		AssignBlocks (92, new int[] { 5, 5, 6 });
		AssignBlocks (93, new int[] { 4, 6, 8 });
		AssignBlocks (94, new int[] { 6, 9, 10 });
		AssignBlocks (95, new int[] { 6, 7, 8, 9 });
		AssignBlocks (96, new int[] { 3, 13, 14 });
		AssignBlocks (97, new int[] { 6, 7, 9 });
		AssignBlocks (98, new int[] { 5, 6, 9 });
		AssignBlocks (99, new int[] { 2, 3, 5, 9, 9 });
		AssignBlocks (100, new int[] { 6, 10, 10 });
	}
	
	public override void InitScore ()
	{
		// Base scores are filled first, and then the scores for shapes 3 and 9 are overwritten
		// with 16 points per element.
		base.InitScore ();
		shapePointsMap [GetShapeName (3)] = 16 * GetShapeDescriptor (GetShapeName (3)).elementCount;
		shapePointsMap [GetShapeName (9)] = 16 * GetShapeDescriptor (GetShapeName (9)).elementCount;
	}
	
	/// <summary>
	/// Repeated ids are kept, so a block id can appear several times in one shape's list.
	/// </summary>
	protected override void AssignBlocks (int shapeNum, int[] blocks)
	{
		List<int> newBlocks = new List<int> ();
		newBlocks.AddRange (new int[] { 1, 2, 2, 3, 3 });
		newBlocks.AddRange (blocks);
		base.AssignBlocks (shapeNum, newBlocks.ToArray ());
	}

	public static void PrintPatternManifest ()
	{
		string s = "GemPattern: ";

		// Unshifted rows keep k from -11 to 11 and shifted rows keep k from -13 to 10, and each
		// kept cell adds a "k w rotation" triple to one logged string.
		for (int k = -13; k <= 11; k++) {
			for (int w = 5; w >= -6; w--) {
				bool isShifted = IsRowShifted (w);
				if (!isShifted) {
					if (k >= -11 && k <= 11) {
						s += " " + k + " " + w + " " + GetRotationId (k, w);
					}
				} else {
					if (k >= -13 && k <= 10) {
						s += " " + k + " " + w + " " + GetRotationId (k, w);
					}
				}
			}
		}
		Debug.Log (s);
	}

	/// <summary>
	/// Integer division groups three k values into one column before the float offset is added: px
	/// = 2 gives -4 + 15/3 = 1, or 1.5 on a shifted row.
	/// </summary>
	public static float GetCenteredX (int px, int py)
	{
		if (IsRowShifted (py)) {
			return -4 + (px + 13) / 3 + 0.5f;
		} else {
			return -4 + (px + 13) / 3;
		}
	}

	public static int GetCenteredY (int py)
	{
		// Two w values share each y: py = 0 and py = 1 both give -6 + 6 = 0.
		return -6 + (py + 12) / 2;
	}

	/// <summary>
	/// (k + 13) % 3 picks one of three ids in each half: k = -13, -12 and -11 give 5, 0 and 1 in
	/// the upper half, and 4, 3 and 2 in the lower half. For k below -13 the C# remainder is
	/// negative, so no branch matches and -1 is returned.
	/// </summary>
	public static int GetRotationId (int k, int w)
	{
		if (IsUpperHalf (w)) {
			if ((k + 13) % 3 == 0) {
				return 5;
			} else if ((k + 13 - 1) % 3 == 0) {
				return 0;
			} else if ((k + 13 - 2) % 3 == 0) {
				return 1;
			}
		} else {
			if ((k + 13) % 3 == 0) {
				return 4;
			} else if ((k + 13 - 1) % 3 == 0) {
				return 3;
			} else if ((k + 13 - 2) % 3 == 0) {
				return 2;
			}
		}
		return -1;
	}

	public static bool IsRowShifted (int w)
	{
		// Shift state flips every two rows: w = 0 and 1 are unshifted, 2 and 3 are shifted, and -2
		// and -1 are shifted. These are the same pairs that share a centered Y.
		return !((w + 12) / 2 % 2 == 0);
	}

	public static bool IsUpperHalf (int w)
	{
		// Odd w counts as the upper half, including negative w whose remainder is -1, so the odd
		// member of each row pair is the upper one.
		return !(w % 2 == 0);
	}

	public override string[] GetData ()
	{
		return ShapesGemData.GEM_DATA;
	}

	public override string GetShapeName (int i)
	{
		return GEM_SHAPE_PREFIX + i;
	}
	
	public override string GetBlockName (int i)
	{
		return GEM_BLOCK_PREFIX + i;
	}
	
	/// <summary>
	/// Matches the highest block id used in InitShapesBlocks.
	/// </summary>
	public override int GetMaxBlockId ()
	{
		return MAX_GEM_BLOCKS;
	}
	
	public override int GetShapesCount ()
	{
		return MAX_GEM_SHAPES;
	}
}
