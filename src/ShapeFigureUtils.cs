/*
 * Maps a figure construct to a display scale, a hint rotation count and an element shape type. It
 * turns a descriptor's rows of x, y and r into ShapePoint lists. GetFrameManifest places frame
 * points on a grid and scans it for each construct's frame patterns. The shape type feeds the
 * positions of both element and frame points.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShapeFigureUtils
{
  /// <summary>
  /// Square gives 0.9 and Diamond gives 1.24; every other construct gives 1.
  /// </summary>
  public static float GetFigureScale(ShapeFigure.FigureConstruct construct)
  {
    if (construct == ShapeFigure.FigureConstruct.Square)
      return 0.9f;
    if (construct == ShapeFigure.FigureConstruct.Diamond)
      return 1.24f;
    return 1.0f;
  }

  /// <summary>
  /// Square allows 4 hint rotations; every other construct, unlisted ones included, allows 6.
  /// </summary>
  public static int GetHintMaxRotate(ShapeFigure.FigureConstruct construct)
  {
    if (construct == ShapeFigure.FigureConstruct.TriDefault)
      return 6;
    if (construct == ShapeFigure.FigureConstruct.Hex)
      return 6;
    if (construct == ShapeFigure.FigureConstruct.Square)
      return 4;
    if (construct == ShapeFigure.FigureConstruct.Diamond)
      return 6;
    return 6;
  }

  /// <summary>
  /// An unlisted construct falls back to TRI_DEFAULT.
  /// </summary>
  public static ShapeElement.ShapeType getShapeType(ShapeFigure.FigureConstruct construct)
  {
    if (construct == ShapeFigure.FigureConstruct.TriDefault)
      return ShapeElement.ShapeType.TRI_DEFAULT;
    if (construct == ShapeFigure.FigureConstruct.Hex)
      return ShapeElement.ShapeType.HEX;
    if (construct == ShapeFigure.FigureConstruct.Square)
      return ShapeElement.ShapeType.SQUARE;
    if (construct == ShapeFigure.FigureConstruct.Diamond)
      return ShapeElement.ShapeType.GEM;
    return ShapeElement.ShapeType.TRI_DEFAULT;
  }

  /// <summary>
  /// Each row of elements becomes one point: column 0 is x, 1 is y and 2 is r. InitPosition then
  /// sets its position.
  /// </summary>
  public static List<ShapePoint> GetElementList(ShapeDescriptor shapeDesc)
  {
    List<ShapePoint> list = new List<ShapePoint>();
    if (shapeDesc == null)
      Debug.Log("Shape descriptor not set");
    for (int index = 0; index < shapeDesc.elements.GetLength(0); ++index)
    {
      ShapePoint shapePoint = new ShapePoint();
      shapePoint.x = shapeDesc.elements[index, 0];
      shapePoint.y = shapeDesc.elements[index, 1];
      shapePoint.r = shapeDesc.elements[index, 2];
      shapePoint.shapeType = ShapeFigureUtils.getShapeType(shapeDesc.figureConstruct);
      shapePoint.InitPosition();
      list.Add(shapePoint);
    }
    return list;
  }

  public static List<ShapePoint> GetFrameList(ShapeDescriptor shapeDesc)
  {
    List<ShapePoint> list = new List<ShapePoint>();
    if (shapeDesc == null)
      Debug.Log("Shape descriptor not set");
    for (int index = 0; index < shapeDesc.frame.GetLength(0); ++index)
    {
      ShapePoint shapePoint = new ShapePoint();
      shapePoint.x = shapeDesc.frame[index, 0];
      shapePoint.y = shapeDesc.frame[index, 1];
      shapePoint.r = shapeDesc.frame[index, 2];
      shapePoint.shapeType = ShapeFigureUtils.getShapeType(shapeDesc.figureConstruct);
      // Frame points are placed with a rotation argument of 0, unlike element points.
      shapePoint.position = ShapeElementUtils.GetElementPos(shapePoint.shapeType, shapePoint.x, shapePoint.y, 0);
      list.Add(shapePoint);
    }
    return list;
  }

  /// <summary>
  /// Each match appends " x y pattern" with x and y relative to the origin. A match of pattern 5 at
  /// grid column 30, row 27 appends " 2 -1 5". If nothing matches, the result is an empty string.
  /// </summary>
  public static string GetFrameManifest(ShapeFigure.FigureConstruct figureConstruct, List<ShapePoint> pointList)
  {
    string manifest = string.Empty;
    // The offset of 28 on a 56-cell grid lets point coordinates from -28 to 27 be stored.
    int gridSize = 56;
    int gridOffset = 28;
    int[,] grid = new int[gridSize, gridSize];
    // -1 marks an empty cell. Indexing is grid[y, x].
    for (int x = 0; x < gridSize; ++x)
    {
      for (int y = 0; y < gridSize; ++y)
        grid[y, x] = -1;
    }
    // A later point at the same cell overwrites the earlier r.
    for (int index = 0; index < pointList.Count; ++index)
      grid[gridOffset + pointList[index].y, gridOffset + pointList[index].x] = pointList[index].r;
    // Triangle patterns are 2 by 3 windows anchored at (x, y). Pattern row 1 is matched against
    // grid row y and row 0 against y + 1. A -2 in a pattern matches any cell, empty ones included.
    // Stopping loops at gridSize - 3 keeps x + 2 and y + 1 in range.
    if (figureConstruct == ShapeFigure.FigureConstruct.TriDefault)
    {
      for (int pattern = 0; pattern < 30; ++pattern)
      {
        for (int x = 0; x < gridSize - 3; ++x)
        {
          for (int y = 0; y < gridSize - 3; ++y)
          {
            if ((grid[y, x] == ShapeFramePatterns.TriFramePatterns[pattern, 1, 0] || ShapeFramePatterns.TriFramePatterns[pattern, 1, 0] == -2) && (grid[y, x + 1] == ShapeFramePatterns.TriFramePatterns[pattern, 1, 1] || ShapeFramePatterns.TriFramePatterns[pattern, 1, 1] == -2) && ((grid[y, x + 2] == ShapeFramePatterns.TriFramePatterns[pattern, 1, 2] || ShapeFramePatterns.TriFramePatterns[pattern, 1, 2] == -2) && (grid[y + 1, x] == ShapeFramePatterns.TriFramePatterns[pattern, 0, 0] || ShapeFramePatterns.TriFramePatterns[pattern, 0, 0] == -2) && ((grid[y + 1, x + 1] == ShapeFramePatterns.TriFramePatterns[pattern, 0, 1] || ShapeFramePatterns.TriFramePatterns[pattern, 0, 1] == -2) && (grid[y + 1, x + 2] == ShapeFramePatterns.TriFramePatterns[pattern, 0, 2] || ShapeFramePatterns.TriFramePatterns[pattern, 0, 2] == -2))))
              manifest = manifest + " " + (x - gridOffset) + " " + (y - gridOffset) + " " + pattern;
          }
        }
      }
    }
    else if (figureConstruct == ShapeFigure.FigureConstruct.Hex)
    {
      for (int pattern = 0; pattern < 12; ++pattern)
      {
        for (int x = 0; x < gridSize - 3; ++x)
        {
          for (int y = 0; y < gridSize - 3; ++y)
          {
            // Hex rows alternate their offset. When the column index is even, the second column
            // reads the next row down (rowShift = 1), so the 2x2 pattern follows the staggered
            // layout.
            int rowShift = x % 2 != 0 ? 0 : 1;
            if ((grid[y, x] == ShapeFramePatterns.HexFramePattern[pattern, 1, 0] || ShapeFramePatterns.HexFramePattern[pattern, 1, 0] == -2) && (grid[y + rowShift, x + 1] == ShapeFramePatterns.HexFramePattern[pattern, 1, 1] || ShapeFramePatterns.HexFramePattern[pattern, 1, 1] == -2) && (grid[y + 1, x] == ShapeFramePatterns.HexFramePattern[pattern, 0, 0] || ShapeFramePatterns.HexFramePattern[pattern, 0, 0] == -2) && (grid[y + 1 + rowShift, x + 1] == ShapeFramePatterns.HexFramePattern[pattern, 0, 1] || ShapeFramePatterns.HexFramePattern[pattern, 0, 1] == -2))
              manifest = manifest + " " + (x - gridOffset) + " " + (y - gridOffset) + " " + pattern;
          }
        }
      }
    }
    else if (figureConstruct == ShapeFigure.FigureConstruct.Square)
    {
      // Square patterns are plain 2 by 2 windows read the same way as the triangle ones.
      for (int pattern = 0; pattern < 12; ++pattern)
      {
        for (int x = 0; x < gridSize - 3; ++x)
        {
          for (int y = 0; y < gridSize - 3; ++y)
          {
            if ((grid[y, x] == ShapeFramePatterns.SqrFramePattern[pattern, 1, 0] || ShapeFramePatterns.SqrFramePattern[pattern, 1, 0] == -2) && (grid[y, x + 1] == ShapeFramePatterns.SqrFramePattern[pattern, 1, 1] || ShapeFramePatterns.SqrFramePattern[pattern, 1, 1] == -2) && (grid[y + 1, x] == ShapeFramePatterns.SqrFramePattern[pattern, 0, 0] || ShapeFramePatterns.SqrFramePattern[pattern, 0, 0] == -2) && (grid[y + 1, x + 1] == ShapeFramePatterns.SqrFramePattern[pattern, 0, 1] || ShapeFramePatterns.SqrFramePattern[pattern, 0, 1] == -2))
              manifest = manifest + " " + (x - gridOffset) + " " + (y - gridOffset) + " " + pattern;
          }
        }
      }
    }
    else if (figureConstruct == ShapeFigure.FigureConstruct.Diamond)
    {
      // Diamond bounds come from the table's dimensions. The x limit leaves an extra 3 columns for
      // the shifted read below.
      for (int pattern = 0; pattern < ShapeFramePatterns.GemFramePattern.GetLength(0); ++pattern)
      {
        for (int x = 0; x < gridSize - ShapeFramePatterns.GemFramePattern.GetLength(2) - 3; ++x)
        {
          for (int y = 0; y < gridSize - ShapeFramePatterns.GemFramePattern.GetLength(1); ++y)
          {
            bool matches = true;
            // On rows that ShapesGemOrganizer reports as shifted, cells from pattern rows 0 and 1
            // are read 3 columns further right.
            bool rowShifted = ShapesGemOrganizer.IsRowShifted(y);
            for (int row = 0; row < ShapeFramePatterns.GemFramePattern.GetLength(1); ++row)
            {
              for (int column = 0; column < ShapeFramePatterns.GemFramePattern.GetLength(2); ++column)
              {
                // Pattern rows are read bottom-up against grid rows top-down, so patternRow
                // reverses the row order.
                int patternRow = ShapeFramePatterns.GemFramePattern.GetLength(1) - 1 - row;
                // Any single mismatch clears matches; the remaining cells are still visited.
                if (ShapeFramePatterns.GemFramePattern[pattern, patternRow, column] != -2 && grid[y + row, x + column + (rowShifted && patternRow < 2 ? 3 : 0)] != ShapeFramePatterns.GemFramePattern[pattern, patternRow, column])
                  matches = false;
              }
            }
            if (matches)
              manifest = manifest + " " + (x - gridOffset) + " " + (y - gridOffset) + " " + pattern;
          }
        }
      }
    }
    return manifest;
  }
}
