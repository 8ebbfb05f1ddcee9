/*
 * Parses a shape and its frame from space-separated token strings into a figure construct and
 * arrays of integer triples.
 */
using UnityEngine;

public class ShapeDescriptor  {

    public ShapeFigure.FigureConstruct figureConstruct = ShapeFigure.FigureConstruct.TriDefault;

    public string shapeName;
    public int elementCount;
    public int frameCount;

    public int[,] elements;
    public int[,] frame;

    //New formatting
    public void ParseData(string shapeData, string frameData)
    {

        // Shape tokens are the name, the construct name (matched case-insensitively), an unread
        // token, the element count, three integers per element and a final END, so 2 elements give
        // 11 tokens.
        string[] shapeLines = shapeData.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] frameLines = frameData.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

        shapeName = shapeLines[0].Trim();
        figureConstruct = (ShapeFigure.FigureConstruct) System.Enum.Parse(typeof(ShapeFigure.FigureConstruct), shapeLines[1].Trim(), true);

        elementCount = int.Parse(shapeLines[3].Trim());
        // Frame tokens are three header tokens, the triples and END; 10 tokens give (10-4)/3 = 2
        // triples, read from index 3.
        frameCount = (frameLines.Length - 4) / 3;

        if (elementCount != (shapeLines.Length - 5) / 3)
        {
            Debug.Log("Wrong element count: " + shapeName + " "  + elementCount + " " + (shapeLines.Length - 5) / 3);
            // On a count or END mismatch the name, construct and counts are already set, but
            // elements and frame keep their previous values.
            return;
        }
        if (!shapeLines[shapeLines.Length - 1].Trim().Equals("END") || !frameLines[frameLines.Length - 1].Trim().Equals("END"))
        {
            Debug.Log("Wrong formatting: " + shapeName);
            return;
        }

        elements = new int[elementCount, 3];
        frame = new int[frameCount, 3];

        for (int i = 0, li = 4; i < elementCount; i ++, li += 3)
        {
            elements[i, 0] = int.Parse(shapeLines[li + 0].Trim());
            elements[i, 1] = int.Parse(shapeLines[li + 1].Trim());
            elements[i, 2] = int.Parse(shapeLines[li + 2].Trim());
        }

        for (int i = 0, li = 3; i < frameCount; i ++, li += 3)
        {
            frame[i, 0] = int.Parse(frameLines[li + 0].Trim());
            frame[i, 1] = int.Parse(frameLines[li + 1].Trim());
            frame[i, 2] = int.Parse(frameLines[li + 2].Trim());
        }
    }
}
