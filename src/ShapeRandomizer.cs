using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ShapeRandomizer : MonoBehaviour {
	
	public ShapeElement triDown;
	public ShapeElement triUp;
	public bool generateShape;
	
	public int maxShapeHeight = 10;
	public int maxShapeWidth = 20;
	public int maxShapeFill = 150;
	
	// Update is called once per frame
	void Update () {
		// generateShape works like an inspector button: it also runs in edit mode and clears
		// itself after one call.
		if (generateShape) {
			GenerateShape();
			generateShape = false;
		}
	}
	
	/// <summary>
	/// Grows one random connected figure of triangles, starting in the middle of the
	/// maxShapeWidth x maxShapeHeight area, and replaces the children of an earlier run with it.
	/// </summary>
	public void GenerateShape(){
		while (transform.childCount > 0) {
			DestroyImmediate(transform.GetChild(0).gameObject);
		}

		bool[,] filled = new bool[maxShapeWidth, maxShapeHeight];
		List<IntPoint> border = new List<IntPoint>();
		border.Add(new IntPoint(maxShapeWidth / 2, maxShapeHeight / 2));
		int fill = Mathf.Min(maxShapeFill, maxShapeWidth * maxShapeHeight);
		for (int n = 0; n < fill && border.Count > 0; n++) {
			int pick = Random.Range(0, border.Count);
			int x = border[pick].x;
			int y = border[pick].y;
			border.RemoveAt(pick);
			filled[x, y] = true;

			int r = (x + y) % 2;
			ShapeElement element = Instantiate(r == 0 ? triUp : triDown);
			element.transform.parent = transform;
			element.xPos = x;
			element.yPos = y;
			element.rotationId = r;
			Vector2 p = ShapeElementUtils.GetElementPos(ShapeElement.ShapeType.TRI_DEFAULT, x, y, r);
			element.transform.localPosition = new Vector3(p.x, p.y, 0);

			// A triangle pointing up (r 0) shares its base with the cell below, one pointing down
			// with the cell above.
			int[,] next = { { x - 1, y }, { x + 1, y }, { x, r == 0 ? y - 1 : y + 1 } };
			for (int i = 0; i < 3; i++) {
				IntPoint p2 = new IntPoint(next[i, 0], next[i, 1]);
				if (p2.x >= 0 && p2.x < maxShapeWidth && p2.y >= 0 && p2.y < maxShapeHeight && !filled[p2.x, p2.y] && !border.Exists(b => b.x == p2.x && b.y == p2.y)) {
					border.Add(p2);
				}
			}
		}
	}
}
