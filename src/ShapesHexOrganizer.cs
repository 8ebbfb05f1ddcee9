using UnityEngine;

/// <summary>
/// Shape data comes from ShapesHexData and shapes are named "shape_hex_" plus a number from 1 to
/// GetShapesCount().
/// </summary>
public class ShapesHexOrganizer : ShapesOrganizer {
	public static ShapesHexOrganizer hexOrganizer;
	public const int MAX_HEX_BLOCKS = 5;
	public const string HEX_SHAPE_PREFIX = "shape_hex_";
	public const string HEX_BLOCK_PREFIX = "block_hex";

	private const int MAX_HEX_SHAPES = 12;

	public ShapesHexOrganizer ()
	{
		construct = ShapeFigure.FigureConstruct.Hex;
	}

	/// <summary>
	/// Builds shapeList from shape numbers 1..12, ordered by each shape's element count.
	/// </summary>
	public override void Customize ()
	{
		int[] elementCounts = new int[MAX_HEX_SHAPES];
		int[] allIds = new int[MAX_HEX_SHAPES];
		for (int i = 1; i <= MAX_HEX_SHAPES; i++) {
			allIds [i - 1] = i;
			elementCounts [i - 1] = GetShapeDescriptor (GetShapeName (i)).elementCount;
		}
		allIds = InlayUtils.sortListByPoints (allIds, elementCounts);
		shapeList = new string[allIds.Length];
		for (int i = 0; i < shapeList.Length; i++) {
			shapeList [i] = GetShapeName (allIds [i]);
		}
	}

	/// <summary>
	/// Block 1 is a single hex, so every shape can be filled.
	/// </summary>
	public override void InitShapesBlocks ()
	{
		AssignBlocks (1, new int[] { 1, 2, 2, 3 });
		AssignBlocks (2, new int[] { 1, 2, 2, 3, 4 });
		AssignBlocks (3, new int[] { 1, 2, 3, 4 });
		AssignBlocks (4, new int[] { 1, 2, 3, 4, 5 });
		AssignBlocks (5, new int[] { 1, 2, 2, 4, 5 });
		AssignBlocks (6, new int[] { 1, 2, 3, 3, 5 });
		AssignBlocks (7, new int[] { 1, 2, 3, 4, 4, 5 });
		AssignBlocks (8, new int[] { 1, 2, 3, 4, 5, 5 });
		AssignBlocks (9, new int[] { 1, 2, 2, 3, 4, 5 });
		AssignBlocks (10, new int[] { 1, 2, 3, 3, 4, 5 });
		AssignBlocks (11, new int[] { 1, 2, 3, 4, 4, 5, 5 });
		AssignBlocks (12, new int[] { 1, 2, 2, 3, 3, 4, 5 });
	}

	public override string[] GetData ()
	{
		return ShapesHexData.HEX_DATA;
	}

	public override string GetShapeName (int i)
	{
		return HEX_SHAPE_PREFIX + i;
	}

	public override string GetBlockName (int i)
	{
		return HEX_BLOCK_PREFIX + i;
	}

	public override int GetMaxBlockId ()
	{
		return MAX_HEX_BLOCKS;
	}

	public override int GetShapesCount ()
	{
		return MAX_HEX_SHAPES;
	}
}
