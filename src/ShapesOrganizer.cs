using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the four shape sets. The static maps hold every stage's shapes; each organizer holds
/// its play order and names its shapes and blocks.
/// </summary>
public abstract class ShapesOrganizer {
	public static ShapesOrganizer currentOrganizer;

	public static Dictionary<string, ShapeDescriptor> shapeDescriptors = new Dictionary<string, ShapeDescriptor> ();
	public static Dictionary<string, string[]> shapeBlockSet = new Dictionary<string, string[]> ();
	public static Dictionary<string, int> shapePointsMap = new Dictionary<string, int> ();

	public ShapeFigure.FigureConstruct construct;
	protected string[] shapeList;

	/// <summary>
	/// Creates the four organizers and loads their data. InitShapesBlocks, Customize and InitScore
	/// run in that order, since the score overrides read the list that Customize builds.
	/// </summary>
	public static void InitOrganizers ()
	{
		ShapesTriangleOrganizer.triangleOrganizer = new ShapesTriangleOrganizer ();
		ShapesHexOrganizer.hexOrganizer = new ShapesHexOrganizer ();
		ShapesSquareOrganizer.squareOrganizer = new ShapesSquareOrganizer ();
		ShapesGemOrganizer.gemOrganizer = new ShapesGemOrganizer ();
		ShapesOrganizer[] organizers = new ShapesOrganizer[] { ShapesTriangleOrganizer.triangleOrganizer, ShapesHexOrganizer.hexOrganizer, ShapesSquareOrganizer.squareOrganizer, ShapesGemOrganizer.gemOrganizer };
		foreach (ShapesOrganizer organizer in organizers) {
			string[] data = organizer.GetData ();
			// Each shape is a DATA line followed by its FRAME line.
			for (int i = 0; i + 1 < data.Length; i += 2) {
				ShapeDescriptor desc = new ShapeDescriptor ();
				desc.ParseData (data [i], data [i + 1]);
				shapeDescriptors [desc.shapeName] = desc;
			}
			organizer.InitShapesBlocks ();
			organizer.Customize ();
			organizer.InitScore ();
		}
	}

	public static ShapeDescriptor GetShapeDescriptor (string shapeName)
	{
		return shapeDescriptors [shapeName];
	}

	public static int GetMaxPoints (string shapeName)
	{
		return shapePointsMap [shapeName];
	}

	public string[] GetShapeList ()
	{
		return shapeList;
	}

	public bool IsLastShape (string shapeName)
	{
		return shapeList [shapeList.Length - 1].Equals (shapeName);
	}

	public ShapeDescriptor GetNextShape (ShapeDescriptor shapeDesc)
	{
		int index = System.Array.IndexOf (shapeList, shapeDesc.shapeName);
		return GetShapeDescriptor (shapeList [index + 1]);
	}

	/// <summary>
	/// Default score: 15 points per element of each shape in the list.
	/// </summary>
	public virtual void InitScore ()
	{
		foreach (string shapeName in shapeList) {
			shapePointsMap [shapeName] = 15 * GetShapeDescriptor (shapeName).elementCount;
		}
	}

	protected virtual void AssignBlocks (int shapeNum, int[] blocks)
	{
		string[] names = new string[blocks.Length];
		for (int i = 0; i < blocks.Length; i++) {
			names [i] = GetBlockName (blocks [i]);
		}
		shapeBlockSet [GetShapeName (shapeNum)] = names;
	}

	public abstract void Customize ();

	public abstract void InitShapesBlocks ();

	public abstract string[] GetData ();

	public abstract string GetShapeName (int i);

	public abstract string GetBlockName (int i);

	public abstract int GetMaxBlockId ();

	public abstract int GetShapesCount ();
}
