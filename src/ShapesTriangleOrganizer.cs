/*
 * Configures the triangle shape set for the shared organizer base: the default triangle construct,
 * triangle name prefixes, the triangle data table and a fixed block list for each shape. Unlike
 * the square organizer, Customize takes the shape order straight from ShapesTriData.SHAPE_LIST
 * instead of sorting by element count. Each block list here goes to the inherited AssignBlocks as
 * written, with no shared prefix added. InitScore is not overridden here, so points come from the
 * base class alone. Block ids in the table run from 1 to 13, matching MAX_TRI_BLOCKS.
 */
using UnityEngine;

public class ShapesTriangleOrganizer : ShapesOrganizer
{

    public static ShapesTriangleOrganizer triangleOrganizer;

    /// <summary>
    /// Shape names are this prefix plus the id, so 5 becomes "shape_tri_5".
    /// </summary>
    public const string TRI_SHAPE_PREFIX = "shape_tri_";
    /// <summary>
    /// This prefix has no separator, so block 4 is named "block4", while the square organizer would
    /// use "block_sqr4".
    /// </summary>
    public const string TRI_BLOCK_PREFIX = "block";

    /// <summary>
    /// Returned by GetShapesCount but not used to size shapeList, whose length follows
    /// ShapesTriData.SHAPE_LIST instead.
    /// </summary>
    public const int SHAPES_COUNT = 100;
    /// <summary>
    /// Returned by GetMaxBlockId; every list in InitShapesBlocks uses only ids between 1 and this
    /// value.
    /// </summary>
    public const int MAX_TRI_BLOCKS = 13;

    public ShapesTriangleOrganizer()
    {
        // Selects the default triangle construct for the base class, the counterpart of the square
        // organizer's constructor.
        construct = ShapeFigure.FigureConstruct.TriDefault;
    }

    public override void Customize()
    {
        // The only customization is rebuilding shapeList; the shapes are not reordered here.
        FixTriangleNaming();
    }

    public override string[] GetData()
    {
        // Hands the base the triangle data table that pairs with the names built below.
        return ShapesTriData.TRI_DATA;
    }

    public override int GetShapesCount()
    {
        return SHAPES_COUNT;
    }

    public override int GetMaxBlockId()
    {
        return MAX_TRI_BLOCKS;
    }

    public override string GetShapeName(int i)
    {
        return TRI_SHAPE_PREFIX + i;
    }

    public override string GetBlockName(int i)
    {
        return TRI_BLOCK_PREFIX + i;
    }

    public void FixTriangleNaming()
    {
        // The length comes from SHAPE_LIST, so that array decides how many names shapeList holds.
        // An empty SHAPE_LIST gives an empty shapeList.
        shapeList = new string[ShapesTriData.SHAPE_LIST.Length ];
        for (int i = 0; i < shapeList.Length; i++)
        {
            // Each id keeps its index, so the order in SHAPE_LIST is the order of shapeList. A
            // value of 7 becomes "shape_tri_7".
            shapeList[i] = GetShapeName(ShapesTriData.SHAPE_LIST[i]);
        }
    }

    /// <summary>
    /// Registers 102 shapes: ids 1 to 19 and 22 to 104. Since the inherited AssignBlocks is used,
    /// each array is passed exactly as written, repeats included.
    /// </summary>
    public override void InitShapesBlocks()
    {
        AssignBlocks(1, new int[] { 1, 2, 2, 3, 3, 5, 5, 6 });
        AssignBlocks(2, new int[] { 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 13 });
        AssignBlocks(3, new int[] { 1, 2, 2, 3, 3, 3, 6, 6, 6, 7, 7, 8, 8, 12 });
        AssignBlocks(4, new int[] { 1, 2, 2, 4, 4, 5, 5, 11 });
        AssignBlocks(5, new int[] { 1, 2, 2, 3, 3, 4, 4, 13 });
        AssignBlocks(6, new int[] { 1, 2, 2, 3, 3, 5, 5, 6, 6, 12, 13 });
        AssignBlocks(7, new int[] { 1, 2, 2, 3, 3, 4, 4, 7, 7, 8, 8, 13 });
        // Shape 8 passes eighteen entries; blocks 3, 4, 5, 6 and 9 each appear three times, and
        // nothing here collapses the repeats.
        AssignBlocks(8, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 6, 6, 6, 9, 9, 9, 10 });
        AssignBlocks(9, new int[] { 1, 2, 2, 3, 3, 7, 8, 9, 13 });
        AssignBlocks(10, new int[] { 1, 2, 3, 3, 3, 5, 5, 5, 6, 6, 6, 9, 9, 9, 10 });
        AssignBlocks(11, new int[] { 1, 1, 2, 2, 2, 2, 3, 4, 4, 5, 5, 7, 7, 8, 8, 9, 11 });
        // Shape 12's list starts at block 2, so this table does not put block 1 into every shape
        // the way the square organizer's override does.
        AssignBlocks(12, new int[] { 2, 3, 3, 6, 6, 9 });
        AssignBlocks(13, new int[] { 1, 2, 2, 3, 3, 5, 5, 12 });
        AssignBlocks(14, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 9, 9, 9, 13 });
        AssignBlocks(15, new int[] { 1, 2, 3, 5, 5, 7, 7, 8, 8, 10, 10 });
        AssignBlocks(16, new int[] { 1, 2, 3, 5, 5, 6, 6, 6, 11, 13 });
        AssignBlocks(17, new int[] { 1, 2, 3, 3, 3, 5, 5, 5, 11 });
        AssignBlocks(18, new int[] { 1, 2, 3, 3, 4, 4, 4, 5, 5, 5, 9, 9, 9 });
        AssignBlocks(19, new int[] { 1, 2, 2, 3, 3, 3, 4, 4, 4, 13, 13 });
        // The ids jump from 19 to 22, so shapes 20 and 21 get no blocks from this method.
        AssignBlocks(22, new int[] { 1, 2, 3, 4, 4, 4, 7, 7, 8, 8, 13 });
        AssignBlocks(23, new int[] { 1, 2, 3, 3, 5, 5, 5, 6, 6, 6, 7, 8, 9, 10 });
        AssignBlocks(24, new int[] { 1, 2, 3, 5, 5, 5, 6, 6, 6, 9, 9, 9, 11, 13 });
        AssignBlocks(25, new int[] { 1, 2, 2, 3, 3, 4, 4, 5, 5 });
        AssignBlocks(26, new int[] { 1, 2, 3, 3, 4, 4, 4, 7, 8, 11, 13 });
        AssignBlocks(27, new int[] { 1, 2, 2, 3, 4, 4, 4, 5, 5, 6, 6, 9, 9 });
        AssignBlocks(28, new int[] { 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 9, 11, 11, 13 });
        AssignBlocks(29, new int[] { 1, 2, 2, 3, 3, 5, 5, 5, 6, 6, 6, 7, 7, 8, 8, 9, 9, 12 });
        AssignBlocks(30, new int[] { 1, 2, 3, 3, 5, 5, 5, 7, 7, 8, 8, 10 });
        AssignBlocks(31, new int[] { 1, 2, 2, 3, 5, 5, 6, 7, 7, 8, 8 });
        AssignBlocks(32, new int[] { 1, 2, 3, 3, 4, 4, 4, 5, 5, 5, 9, 9, 9, 9, 13 });
        AssignBlocks(33, new int[] { 1, 2, 3, 3, 4, 4, 5, 5, 13, 13, 13 });
        AssignBlocks(34, new int[] { 1, 2, 3, 5, 7, 7, 7, 8, 8, 8 });
        AssignBlocks(35, new int[] { 1, 2, 3, 5, 5, 5, 5, 13 });
        AssignBlocks(36, new int[] { 1, 2, 2, 3, 3, 3, 4, 4, 4, 4, 7, 8, 12, 12 });
        AssignBlocks(37, new int[] { 1, 2, 3, 3, 4, 4, 7, 8, 10, 10, 10 });
        AssignBlocks(38, new int[] { 1, 2, 3, 3, 4, 4, 5, 5, 7, 7, 8, 8, 11, 11, 11, 11 });
        AssignBlocks(39, new int[] { 1, 2, 2, 3, 3, 5, 5, 6, 6, 11, 11, 11 });
        AssignBlocks(40, new int[] { 1, 2, 3, 3, 4, 4, 4, 5, 5, 13, 13, 13 });
        AssignBlocks(41, new int[] { 1, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 9, 9, 13, 13, 13, 13 });
        AssignBlocks(42, new int[] { 1, 2, 2, 3, 3, 4, 4, 5, 5, 7, 8, 11, 11, 12 });
        AssignBlocks(43, new int[] { 1, 2, 3, 3, 5, 5, 6, 6, 6, 6, 9, 9, 13 });
        AssignBlocks(44, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 4, 6, 6, 9, 9, 9, 13 });
        AssignBlocks(45, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 6, 6, 6, 7, 8, 9, 10, 12, 13 });
        AssignBlocks(46, new int[] { 1, 2, 3, 4, 5, 5, 6, 6, 7, 7, 8, 8, 10, 11 });
        AssignBlocks(47, new int[] { 1, 2, 2, 3, 3, 4, 4, 4, 9, 9, 9, 13, 13 });
        AssignBlocks(48, new int[] { 1, 2, 3, 5, 4, 4, 4, 6, 6, 6, 10 });
        AssignBlocks(49, new int[] { 1, 1, 1, 2, 2, 3, 3, 4, 4, 4, 6, 6, 7, 7, 8, 8, 11, 11 });
        AssignBlocks(50, new int[] { 1, 1, 2, 2, 2, 3, 3, 5, 5, 6, 6, 6, 7, 7, 8, 8, 9, 9, 9, 13 });
        AssignBlocks(51, new int[] { 1, 2, 3, 3, 5, 5, 6, 6, 12, 13, 13 });
        AssignBlocks(52, new int[] { 1, 2, 3, 3, 4, 4, 4, 4, 9, 9, 11, 11, 13 });
        AssignBlocks(53, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 5, 5, 6, 6, 11 });
        AssignBlocks(54, new int[] { 1, 2, 3, 3, 3, 5, 5, 5, 5, 6, 6, 11 });
        AssignBlocks(55, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 7, 8, 11, 12 });
        AssignBlocks(56, new int[] { 1, 2, 2, 3, 3, 4, 4, 4, 4, 6, 6, 6, 6, 13 });
        AssignBlocks(57, new int[] { 1, 2, 3, 3, 3, 5, 6, 6, 6, 9, 13 });
        AssignBlocks(58, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 7, 8, 9, 13 });
        AssignBlocks(59, new int[] { 1, 2, 3, 3, 4, 4, 7, 7, 8, 8, 10, 13 });
        AssignBlocks(60, new int[] { 1, 1, 2, 2, 3, 3, 3, 3, 5, 5, 5, 6, 6, 6, 7, 7, 7, 8, 8, 8, 11 });
        AssignBlocks(61, new int[] { 1, 2, 3, 4, 5, 5, 5, 6, 7, 8, 11, 11 });
        AssignBlocks(62, new int[] { 1, 2, 3, 3, 3, 5, 5, 7, 7, 7, 8, 8, 8, 13 });
        AssignBlocks(63, new int[] { 1, 2, 2, 3, 3, 6, 6, 13 });
        AssignBlocks(64, new int[] { 1, 2, 2, 3, 3, 3, 5, 5, 5, 10, 10, 12, 12 });
        AssignBlocks(65, new int[] { 1, 2, 3, 3, 5, 5, 6, 6, 11 });
        AssignBlocks(66, new int[] { 1, 2, 2, 3, 3, 5, 5, 5, 6, 6, 7, 7, 7 });
        AssignBlocks(67, new int[] { 1, 2, 2, 2, 3, 3, 5, 5, 6, 6, 10, 11, 11, 11 });
        AssignBlocks(68, new int[] { 1, 2, 3, 3, 3, 5, 5, 5, 6, 6, 6 });
        // Shape 69 passes 23 entries, including block 13 five times; long lists like this are
        // handed to the base unchanged.
        AssignBlocks(69, new int[] { 1, 2, 3, 3, 3, 3, 4, 4, 4, 4, 6, 6, 6, 6, 11, 11, 12, 12, 13, 13, 13, 13, 13 });
        AssignBlocks(70, new int[] { 1, 1, 2, 2, 3, 3, 3, 4, 4, 4, 4, 4, 5, 9, 9, 9, 9, 13, 13, 13 });
        AssignBlocks(71, new int[] { 1, 2, 2, 3, 3, 4, 4, 4, 5, 5, 8, 8, 8 });
        AssignBlocks(72, new int[] { 1, 1, 1, 2, 3, 3, 3, 4, 4, 4, 4, 4, 5, 5, 6, 6, 6, 9, 9, 9, 9 });
        AssignBlocks(73, new int[] { 1, 1, 2, 2, 3, 3, 4, 4, 4, 4, 4, 4, 4, 9, 9, 13, 13, 13, 13 });
        // Shape 74 uses every block id from 1 through 13 exactly once.
        AssignBlocks(74, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 });
        AssignBlocks(75, new int[] { 1, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 6, 6, 6 });
        AssignBlocks(76, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 6, 6, 6, 13, 13, 13 });
        AssignBlocks(77, new int[] { 1, 2, 3, 3, 3, 5, 5, 5, 5, 6, 6, 6, 7, 7, 8, 8, 12, 13, 13, 13 });
        AssignBlocks(78, new int[] { 1, 1, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 9 });
        AssignBlocks(79, new int[] { 1, 2, 3, 3, 4, 4, 5, 5, 6, 6, 11, 11 });
        AssignBlocks(80, new int[] { 1, 2, 3, 3, 4, 4, 6, 6, 7, 8, 13, 13, 13 });
        AssignBlocks(81, new int[] { 1, 2, 2, 3, 3, 3, 5, 5, 5, 6, 6, 7, 8, 9 });
        AssignBlocks(82, new int[] { 1, 2, 3, 3, 3, 4, 4, 5, 5, 5, 13, 13 });
        AssignBlocks(83, new int[] { 1, 2, 3, 3, 3, 4, 5, 5, 6, 9, 9, 13 });
        AssignBlocks(84, new int[] { 1, 2, 3, 3, 4, 4, 5, 5, 7, 8, 12 });
        AssignBlocks(85, new int[] { 1, 2, 3, 3, 4, 4, 5, 5, 6, 6, 9, 9, 9, 9 });
        // Shapes 86 and 89 register only blocks 1 and 2.
        AssignBlocks(86, new int[] { 1, 2 });
        AssignBlocks(87, new int[] { 1, 2, 3, 3, 3, 5, 5, 5, 6, 6, 7, 7, 8, 8, 10, 10 });
        AssignBlocks(88, new int[] { 1, 2, 2, 3, 3, 5, 5, 11, 11 });
        AssignBlocks(89, new int[] { 1, 2 });
        AssignBlocks(90, new int[] { 1, 2, 2, 2, 2, 3, 3, 3, 4, 5, 5, 6, 6, 6, 7, 8, 9, 13 });
        AssignBlocks(91, new int[] { 1, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 13 });
        AssignBlocks(92, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 4, 4, 5, 5, 9, 13 });
        AssignBlocks(93, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 5, 5, 6, 12, 13 });
        AssignBlocks(94, new int[] { 1, 1, 2, 2, 3, 3, 3, 4, 4, 5, 5, 6, 13 });
        AssignBlocks(95, new int[] { 1, 2, 3, 3, 3, 5, 5, 5, 6, 7, 8, 10 });
        AssignBlocks(96, new int[] { 1, 2, 3, 3, 3, 5, 5, 5, 6, 6, 7, 7, 8, 8, 10, 11, 12 });
        AssignBlocks(97, new int[] { 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 6, 6, 6, 7, 7, 8, 8, 9, 13, 13 });
        AssignBlocks(98, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 7, 8, 13 });
        AssignBlocks(99, new int[] { 1, 2, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 6, 6, 6, 9, 9, 9, 11, 13 });
        AssignBlocks(100, new int[] { 1, 2, 3, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 10, 12 });
        AssignBlocks(101, new int[] { 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 10, 13 });
        AssignBlocks(102, new int[] { 1, 2, 2, 3, 3, 3, 3, 5, 5, 5, 7, 7, 8, 8, 11 });
        AssignBlocks(103, new int[] { 1, 2, 2, 3, 3, 3, 5, 5, 5, 6, 6, 6, 7, 8, 11 });
        // Shape 104 is the highest id registered. It is above SHAPES_COUNT because the ids are not
        // contiguous: 20 and 21 are skipped.
        AssignBlocks(104, new int[] { 1, 2, 2, 3, 3, 3, 5, 5, 6, 6, 9, 11 });                
    }

}
