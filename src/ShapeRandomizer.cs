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
	
	public void GenerateShape(){
	}
}
