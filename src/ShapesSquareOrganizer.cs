/*
 * Configures the square shape set for the shared organizer base. It picks the square figure
 * construct, names shapes and blocks with square prefixes, points the base at the square data
 * table, and supplies the block list and point value for each shape. Customize builds shapeList by
 * passing shape ids 1 to 102, minus 25 and 47, through InlayUtils.sortListByPoints keyed on each
 * shape's element count, then moves shape 13 to the front. InitShapesBlocks feeds each shape's
 * blocks through the AssignBlocks override, which puts a common set in front of every list.
 * InitScore reads shapeList, which Customize fills in this class, so Customize has to run first;
 * InitScore then derives points from element counts and sets sixteen shapes to fixed values.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShapesSquareOrganizer : ShapesOrganizer
{

    public static ShapesSquareOrganizer squareOrganizer;

    public const string SQR_SHAPE_PREFIX = "shape_sqr_";
    public const string SQR_BLOCK_PREFIX = "block_sqr";

    /// <summary>
    /// Returned by GetMaxBlockId; the block table in InitShapesBlocks uses ids from 1 up to this
    /// value, 16.
    /// </summary>
    public const int MAX_SQR_BLOCKS = 16;
    /// <summary>
    /// Sizes both working arrays in Customize and is returned by GetShapesCount. The 102 candidate
    /// ids minus the two skipped ones give exactly this count, so the fill loop writes every slot
    /// once.
    /// </summary>
    public const int SHAPES_COUNT = 100;

    /// <summary>
    /// Selects the square figure construct for the base class; the triangle organizer sets its own
    /// construct the same way.
    /// </summary>
    public ShapesSquareOrganizer()
    {
        construct = ShapeFigure.FigureConstruct.Square;
    }

    /// <summary>
    /// Replaces the base field shapeList with the square shapes' names in display order; nothing is
    /// returned.
    /// </summary>
    public override void Customize()
    {
        // Sizes indexed in step with renumeratedShapes: elementCounts[k] is the element count of
        // shape renumeratedShapes[k]. The sort below depends on the two arrays staying paired.
        int[] elementCounts = new int[SHAPES_COUNT];
        // Next free slot. It advances only for kept ids, so the array is compacted: id 24 sits at
        // index 23 and id 26 at index 24, because 25 is skipped.
        int counter;
        int[] renumeratedShapes = new int[SHAPES_COUNT];

        counter = 0;
        // If the range or skip rule changed so that more than SHAPES_COUNT ids survive, counter
        // would run past the array and the writes would throw IndexOutOfRangeException.
        for (int i = 1; i <= 102; i++)
        {
            // shapes 25 and 47 are not used, so we have 100 shapes in array
            if (i != 25 && i != 47)
            {
                renumeratedShapes[counter] = i;
                string shapeName = GetShapeName(i);
                // Looks up the descriptor by the prefixed name, so id 1 is looked up as
                // "shape_sqr_1"; only its elementCount is kept.
                elementCounts[counter] = ShapesOrganizer.GetShapeDescriptor(shapeName).elementCount;
                counter++;
            }
        }

        // The sorted id array replaces renumeratedShapes. elementCounts is not read after this
        // point.
        renumeratedShapes = InlayUtils.sortListByPoints(renumeratedShapes, elementCounts);

        // Runs after sorting, so shape 13 ends up in slot 0 whatever its element count. The shape
        // that was in slot 0 is swapped into 13's old slot, not shifted along. ChangeShapePosition
        // edits the array in place, which is why no result is assigned.
        ChangeShapePosition(renumeratedShapes, 13, 0); // first shape

        // Has the same 100 entries as renumeratedShapes. Each id is turned back into a name, so
        // index 0 becomes "shape_sqr_13".
        shapeList = new string[renumeratedShapes.Length];
        for (int i = 0; i < shapeList.Length; i++)
        {
            shapeList[i] = GetShapeName(renumeratedShapes[i]);
        }

    }

    /// <summary>
    /// Registers blocks for every id from 1 to 102, including 25 and 47, which Customize leaves out
    /// of shapeList. Each list goes through the override below, so shape 12's { 6 } reaches the
    /// base as { 1, 2, 2, 3, 3, 6 }.
    /// </summary>
    public override void InitShapesBlocks()
    {
        // Repeated ids such as the two 7s are passed through as they are; nothing here removes
        // duplicates.
        AssignBlocks(1, new int[] { 4, 5, 7, 7 });
        AssignBlocks(2, new int[] { 2, 6 });
        AssignBlocks(3, new int[] { 3, 7, 11 });
        AssignBlocks(4, new int[] { 6, 7, 14 });
        AssignBlocks(5, new int[] { 6, 14 });
        AssignBlocks(6, new int[] { 7, 11 });
        AssignBlocks(7, new int[] { 3, 6, 7, 11 });
        AssignBlocks(8, new int[] { 6, 7 });
        AssignBlocks(9, new int[] { 6, 7, 11 });
        AssignBlocks(10, new int[] { 6, 7, 14 });
        AssignBlocks(11, new int[] { 6, 7 });
        AssignBlocks(12, new int[] { 6 });
        AssignBlocks(13, new int[] { 2, 3, 6, 7 });
        AssignBlocks(14, new int[] { 4, 5, 7 });
        AssignBlocks(15, new int[] { 4, 5, 6, 7, 13 });
        AssignBlocks(16, new int[] { 4, 5, 6 });
        AssignBlocks(17, new int[] { 1, 2, 3, 6, 7 });
        AssignBlocks(18, new int[] { 2, 3, 6, 14 });
        AssignBlocks(19, new int[] { 2, 6, 9, 10 });
        AssignBlocks(20, new int[] { 2, 4, 5, 7 });
        AssignBlocks(21, new int[] { 6, 7, 8, 14 });
        AssignBlocks(22, new int[] { 6, 7 });
        AssignBlocks(23, new int[] { 7, 7, 8 });
        AssignBlocks(24, new int[] { 7, 7, 14 });
        // An empty list still registers shape 25, with only the five common blocks that the
        // override adds.
        AssignBlocks(25, new int[] { });
        AssignBlocks(26, new int[] { 4, 5, 6, 7 });
        AssignBlocks(27, new int[] { 6, 9, 10, 16 });
        AssignBlocks(28, new int[] { 7, 9, 10 });
        AssignBlocks(29, new int[] { 7, 10, 11 });
        AssignBlocks(30, new int[] { 11 });
        AssignBlocks(31, new int[] { 2, 3, 7, 11 });
        AssignBlocks(32, new int[] { 4, 5, 7, 7, 12 });
        AssignBlocks(33, new int[] { 4, 5, 6, 7 });
        AssignBlocks(34, new int[] { 4, 7 });
        AssignBlocks(35, new int[] { 6, 6, 7, 16 });
        AssignBlocks(36, new int[] { 6, 16 });
        AssignBlocks(37, new int[] { 7, 15 });
        AssignBlocks(38, new int[] { 7, 8 });
        AssignBlocks(39, new int[] { 11, 11, 16 });
        AssignBlocks(40, new int[] { 6, 11, 12 });
        AssignBlocks(41, new int[] { 4, 5, 12 });
        AssignBlocks(42, new int[] { 8, 12 });
        AssignBlocks(43, new int[] { 7, 8 });
        AssignBlocks(44, new int[] { 7, 8, 12 });
        AssignBlocks(45, new int[] { 7, 8, 15 });
        AssignBlocks(46, new int[] { 8, 13, 16 });
        AssignBlocks(47, new int[] { });
        AssignBlocks(48, new int[] { 14 });
        AssignBlocks(49, new int[] { 7, 14 });
        AssignBlocks(50, new int[] { 7, 8, 14 });
        AssignBlocks(51, new int[] { 7, 14 });
        AssignBlocks(52, new int[] { 7, 8, 14 });
        AssignBlocks(53, new int[] { 2, 3, 12, 13, 14 });
        AssignBlocks(54, new int[] { 3, 9, 10, 13 });
        AssignBlocks(55, new int[] { 6, 13 });
        AssignBlocks(56, new int[] { 7, 8, 13 });
        AssignBlocks(57, new int[] { 4, 5, 6, 7, 8 });
        AssignBlocks(58, new int[] { 7, 8, 13 });
        AssignBlocks(59, new int[] { 6, 7, 11 });
        AssignBlocks(60, new int[] { 4, 5, 6, 6 });
        AssignBlocks(61, new int[] { 4, 5, 6, 7 });
        AssignBlocks(62, new int[] { 3, 6, 6, 7, 8 });
        AssignBlocks(63, new int[] { 3, 6, 7, 14 });
        AssignBlocks(64, new int[] { 4, 5, 7 });
        AssignBlocks(65, new int[] { 3, 7, 15 });
        AssignBlocks(66, new int[] { 7, 15 });
        AssignBlocks(67, new int[] { 7, 12, 15 });
        AssignBlocks(68, new int[] { 7, 13, 15 });
        AssignBlocks(69, new int[] { 7, 15 });
        AssignBlocks(70, new int[] { 4, 5, 7 });
        AssignBlocks(71, new int[] { 16 });
        AssignBlocks(72, new int[] { 6, 7, 16 });
        AssignBlocks(73, new int[] { 3, 6, 16 });
        AssignBlocks(74, new int[] { 7, 13, 16 });
        AssignBlocks(75, new int[] { 4, 5, 7, 13 });
        AssignBlocks(76, new int[] { 4, 5, 7, 8, 13, 14 });
        AssignBlocks(77, new int[] { 2, 3, 6, 7 });
        AssignBlocks(78, new int[] { 4, 5, 7, 16 });
        AssignBlocks(79, new int[] { 4, 5, 6, 7, 13 });
        AssignBlocks(80, new int[] { 4, 5, 7, 14 });
        AssignBlocks(81, new int[] { 4, 5, 7, 11 });
        AssignBlocks(82, new int[] { 3, 7, 8, 11 });
        AssignBlocks(83, new int[] { 7, 8, 14 });
        AssignBlocks(84, new int[] { 6, 7, 13 });
        AssignBlocks(85, new int[] { 7, 8, 13 });
        AssignBlocks(86, new int[] { 4, 4, 5, 5, 7, 7, 13 });
        AssignBlocks(87, new int[] { 4, 5, 6, 7, 8, 13 });
        AssignBlocks(88, new int[] { 4, 5, 7, 14 });
        AssignBlocks(89, new int[] { 3, 6, 7, 9, 10, 16 });
        AssignBlocks(90, new int[] { 6, 6 });
        AssignBlocks(91, new int[] { 4, 5, 6, 7 });
        AssignBlocks(92, new int[] { 3, 7, 11 });
        AssignBlocks(93, new int[] { 4, 5, 6, 7, 7 });
        AssignBlocks(94, new int[] { 7, 7, 9, 10, 14 });
        AssignBlocks(95, new int[] { 4, 5, 6, 7, 11 });
        AssignBlocks(96, new int[] { 3, 4, 5, 7, 8, 13 });
        AssignBlocks(97, new int[] { 4, 5, 6, 7 });
        AssignBlocks(98, new int[] { 6, 7, 9, 10 });
        AssignBlocks(99, new int[] { 2, 3, 4, 5, 7, 11 });
        AssignBlocks(100, new int[] { 2, 3, 6, 15 });
        AssignBlocks(101, new int[] { 2, 4, 5, 7, 8, 13 });
        AssignBlocks(102, new int[] { 3, 5, 6, 7, 8 });
    }

    /// <summary>
    /// Calls the base first, then writes an entry in shapePointsMap for every name in shapeList.
    /// The values written here therefore replace whatever the base stored for those names.
    /// </summary>
    public override void InitScore()
    {
        base.InitScore();

        for (int i = 0; i < shapeList.Length; i++)
        {
            int n = ShapesOrganizer.GetShapeDescriptor(shapeList[i]).elementCount;
            // Points per element by size tier: below 25 elements gives 15 each, 25 to 34 gives 16,
            // and 35 or more gives 17. So 24 elements score 360, 25 score 400 and 35 score 595.
            if (n < 25)
            {
                shapePointsMap[shapeList[i]] = 15 * n;
            } else if (n < 35)
            {
                shapePointsMap[shapeList[i]] = 16 * n;
            } else
            {
                shapePointsMap[shapeList[i]] = 17 * n;
            }
        }

        // These fixed values must come after the loop, or the formula would overwrite them. Each
        // sets one id outright; shape 13, for example, gets 510 whatever its element count.
        ReduceShapePoints(13, 510);
        ReduceShapePoints(91, 1460);
        ReduceShapePoints(92, 720);
        ReduceShapePoints(97, 1060);
        ReduceShapePoints(77, 980);
        ReduceShapePoints(62, 980);
        ReduceShapePoints(102, 950);
        ReduceShapePoints(26, 880);
        ReduceShapePoints(31, 860);
        ReduceShapePoints(99, 830);
        ReduceShapePoints(70, 830);
        ReduceShapePoints(20, 660);
        ReduceShapePoints(14, 640);
        ReduceShapePoints(6, 610);
        ReduceShapePoints(1, 610);
        ReduceShapePoints(90, 590);
    }

    /// <summary>
    /// Sets the entry to exactly points. It neither subtracts from nor compares with the value from
    /// the formula, so the result can be higher or lower than the computed one.
    /// </summary>
    private void ReduceShapePoints(int shapeId, int points)
    {
        shapePointsMap[GetShapeName(shapeId)] = points;
    }

    /// <summary>
    /// Puts the common list { 1, 2, 2, 3, 3 } in front of the shape-specific ids and keeps their
    /// order. Shape 2's { 2, 6 } becomes { 1, 2, 2, 3, 3, 2, 6 } before it reaches the base.
    /// </summary>
    protected override void AssignBlocks(int shapeNum, int[] blocks)
    {
        List<int> list = new List<int>();
        list.AddRange(new int[] { 1, 2, 2, 3, 3 });
        list.AddRange(blocks);
        base.AssignBlocks(shapeNum, list.ToArray());
    }

    public override string[] GetData()
    {
        // Hands the base the square data table; the triangle organizer returns its own table from
        // the same override.
        return ShapesSqrData.SQR_DATA;
    }

    public override string GetShapeName(int i)
    {
        // Prefix plus id, for example 13 gives "shape_sqr_13". These names are the keys used in
        // shapeList and shapePointsMap.
        return SQR_SHAPE_PREFIX + i;
    }

    public override string GetBlockName(int i)
    {
        // There is no separator before the number, so block 7 is named "block_sqr7".
        return SQR_BLOCK_PREFIX + i;
    }

    public override int GetMaxBlockId()
    {
        return MAX_SQR_BLOCKS;
    }

    public override int GetShapesCount()
    {
        return SHAPES_COUNT;
    }

    /// <summary>
    /// Swaps every slot holding shapeId with the element at shapePos, in place. For { 5, 13, 8 }
    /// with shapeId 13 and shapePos 0, the result is { 13, 5, 8 }. If shapeId is absent nothing
    /// changes and shapePos is never read; if it is present, an out-of-range shapePos throws.
    /// </summary>
    public static void ChangeShapePosition(int[] shapes, int shapeId, int shapePos)
    {
        for (int i = 0; i < shapes.Length; i++)
        {
            // The scan continues after a match. If shapePos lies later in the array, the loop
            // reaches that slot, finds shapeId there and swaps it with itself, so a single
            // occurrence stays at shapePos.
            if (shapes[i] == shapeId)
            {
                int tmp = shapes[shapePos];
                shapes[shapePos] = shapeId;
                shapes[i] = tmp;
            }
        }
    }

}
