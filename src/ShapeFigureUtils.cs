using System.Collections.Generic;
using UnityEngine;

public class ShapeFigureUtils
{
  /// <summary>
  /// Returns the scale factor per construct. Square is 0.9, Diamond is 1.24, and any other
  /// construct is 1.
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
  /// Returns the number of rotation steps for a hint. Every construct gives 6 except Square, which
  /// gives 4.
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
  /// Any construct not listed here falls back to the default triangle shape.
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

  public static List<ShapePoint> GetElementList(ShapeDescriptor shapeDesc)
  {
    List<ShapePoint> list = new List<ShapePoint>();
    if (shapeDesc == null)
      Debug.Log((object) "Shape descriptor not set");
    // A null descriptor is only logged. The loop below still dereferences it and throws.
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
      Debug.Log((object) "Shape descriptor not set");
    for (int index = 0; index < shapeDesc.frame.GetLength(0); ++index)
    {
      ShapePoint shapePoint = new ShapePoint();
      shapePoint.x = shapeDesc.frame[index, 0];
      shapePoint.y = shapeDesc.frame[index, 1];
      shapePoint.r = shapeDesc.frame[index, 2];
      shapePoint.shapeType = ShapeFigureUtils.getShapeType(shapeDesc.figureConstruct);
      // Unlike the element list, frame points get their position from the grid coordinates with a
      // last argument of 0, not from InitPosition.
      shapePoint.position = ShapeElementUtils.GetElementPos(shapePoint.shapeType, shapePoint.x, shapePoint.y, 0);
      list.Add(shapePoint);
    }
    return list;
  }

  /// <summary>
  /// Builds a text manifest of frame pattern matches. Each match is appended as " x y patternIndex"
  /// in figure coordinates, so the result starts with a space, or is empty when nothing matches.
  /// </summary>
  public static string GetFrameManifest(ShapeFigure.FigureConstruct figureConstruct, List<ShapePoint> pointList)
  {
    string empty = string.Empty;
    // The grid is 56x56 and offset by 28, so point coordinates must lie in [-28, 27]. Values
    // outside that range index out of bounds.
    int num1 = 56;
    int num2 = 28;
    // Cells hold a point's r value, or -1 where there is no point. In the pattern tables, -2 means
    // any cell value is accepted.
    int[,] numArray = new int[num1, num1];
    for (int index1 = 0; index1 < num1; ++index1)
    {
      for (int index2 = 0; index2 < num1; ++index2)
        numArray[index2, index1] = -1;
    }
    for (int index = 0; index < pointList.Count; ++index)
      numArray[num2 + pointList[index].y, num2 + pointList[index].x] = pointList[index].r;
    if (figureConstruct == ShapeFigure.FigureConstruct.TriDefault)
    {
      // The triangle patterns are 2 rows by 3 columns, checked against table rows 1 and 0 in that
      // order. The loop stops 3 short of the edge so that +1 and +2 stay inside the grid.
      for (int index1 = 0; index1 < 30; ++index1)
      {
        for (int index2 = 0; index2 < num1 - 3; ++index2)
        {
          for (int index3 = 0; index3 < num1 - 3; ++index3)
          {
            if ((numArray[index3, index2] == ShapeFramePatterns.TriFramePatterns[index1, 1, 0] || ShapeFramePatterns.TriFramePatterns[index1, 1, 0] == -2) && (numArray[index3, index2 + 1] == ShapeFramePatterns.TriFramePatterns[index1, 1, 1] || ShapeFramePatterns.TriFramePatterns[index1, 1, 1] == -2) && ((numArray[index3, index2 + 2] == ShapeFramePatterns.TriFramePatterns[index1, 1, 2] || ShapeFramePatterns.TriFramePatterns[index1, 1, 2] == -2) && (numArray[index3 + 1, index2] == ShapeFramePatterns.TriFramePatterns[index1, 0, 0] || ShapeFramePatterns.TriFramePatterns[index1, 0, 0] == -2) && ((numArray[index3 + 1, index2 + 1] == ShapeFramePatterns.TriFramePatterns[index1, 0, 1] || ShapeFramePatterns.TriFramePatterns[index1, 0, 1] == -2) && (numArray[index3 + 1, index2 + 2] == ShapeFramePatterns.TriFramePatterns[index1, 0, 2] || ShapeFramePatterns.TriFramePatterns[index1, 0, 2] == -2))))
              empty = empty + " " + (object) (index2 - num2) + " " + (object) (index3 - num2) + " " + (object) index1;
          }
        }
      }
    }
    else if (figureConstruct == ShapeFigure.FigureConstruct.Hex)
    {
      for (int index1 = 0; index1 < 12; ++index1)
      {
        for (int index2 = 0; index2 < num1 - 3; ++index2)
        {
          for (int index3 = 0; index3 < num1 - 3; ++index3)
          {
            // Hex rows alternate their offset. When the column index is even, the second column
            // reads the next row down (index4 = 1), so the 2x2 pattern follows the staggered
            // layout.
            int index4 = index2 % 2 != 0 ? 0 : 1;
            if ((numArray[index3, index2] == ShapeFramePatterns.HexFramePattern[index1, 1, 0] || ShapeFramePatterns.HexFramePattern[index1, 1, 0] == -2) && (numArray[index3 + index4, index2 + 1] == ShapeFramePatterns.HexFramePattern[index1, 1, 1] || ShapeFramePatterns.HexFramePattern[index1, 1, 1] == -2) && (numArray[index3 + 1, index2] == ShapeFramePatterns.HexFramePattern[index1, 0, 0] || ShapeFramePatterns.HexFramePattern[index1, 0, 0] == -2) && (numArray[index3 + 1 + index4, index2 + 1] == ShapeFramePatterns.HexFramePattern[index1, 0, 1] || ShapeFramePatterns.HexFramePattern[index1, 0, 1] == -2))
              empty = empty + " " + (object) (index2 - num2) + " " + (object) (index3 - num2) + " " + (object) index1;
          }
        }
      }
    }
    else if (figureConstruct == ShapeFigure.FigureConstruct.Square)
    {
      for (int index1 = 0; index1 < 12; ++index1)
      {
        for (int index2 = 0; index2 < num1 - 3; ++index2)
        {
          for (int index3 = 0; index3 < num1 - 3; ++index3)
          {
            if ((numArray[index3, index2] == ShapeFramePatterns.SqrFramePattern[index1, 1, 0] || ShapeFramePatterns.SqrFramePattern[index1, 1, 0] == -2) && (numArray[index3, index2 + 1] == ShapeFramePatterns.SqrFramePattern[index1, 1, 1] || ShapeFramePatterns.SqrFramePattern[index1, 1, 1] == -2) && (numArray[index3 + 1, index2] == ShapeFramePatterns.SqrFramePattern[index1, 0, 0] || ShapeFramePatterns.SqrFramePattern[index1, 0, 0] == -2) && (numArray[index3 + 1, index2 + 1] == ShapeFramePatterns.SqrFramePattern[index1, 0, 1] || ShapeFramePatterns.SqrFramePattern[index1, 0, 1] == -2))
              empty = empty + " " + (object) (index2 - num2) + " " + (object) (index3 - num2) + " " + (object) index1;
          }
        }
      }
    }
    else if (figureConstruct == ShapeFigure.FigureConstruct.Diamond)
    {
      for (int index1 = 0; index1 < ShapeFramePatterns.GemFramePattern.GetLength(0); ++index1)
      {
        for (int index2 = 0; index2 < num1 - ShapeFramePatterns.GemFramePattern.GetLength(2) - 3; ++index2)
        {
          for (int index3 = 0; index3 < num1 - ShapeFramePatterns.GemFramePattern.GetLength(1); ++index3)
          {
            bool flag = true;
            // Gem rows can be shifted, and on a shifted row the pattern rows with index below 2
            // are read 3 columns further right.
            bool rowShifted = ShapesGemOrganizer.IsRowShifted(index3);
            for (int index4 = 0; index4 < ShapeFramePatterns.GemFramePattern.GetLength(1); ++index4)
            {
              for (int index5 = 0; index5 < ShapeFramePatterns.GemFramePattern.GetLength(2); ++index5)
              {
                // Pattern rows are read bottom-up against grid rows top-down, so index6 reverses
                // the row order.
                int index6 = ShapeFramePatterns.GemFramePattern.GetLength(1) - 1 - index4;
                if (ShapeFramePatterns.GemFramePattern[index1, index6, index5] != -2 && numArray[index3 + index4, index2 + index5 + (rowShifted && index6 < 2 ? 3 : 0)] != ShapeFramePatterns.GemFramePattern[index1, index6, index5])
                  flag = false;
              }
            }
            if (flag)
              empty = empty + " " + (object) (index2 - num2) + " " + (object) (index3 - num2) + " " + (object) index1;
          }
        }
      }
    }
    return empty;
  }
}
