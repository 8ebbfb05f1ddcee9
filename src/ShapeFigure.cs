/*
 * Editor-and-runtime container for a puzzle figure made of ShapeElement children. In the editor,
 * flags toggled in the inspector are processed on Update. One flag turns the current children into
 * a text manifest of x, y and rotation triples, destroying them. The other rebuilds children from
 * a ShapeDescriptor or that manifest, then recomputes the bounds and centering offset. At runtime,
 * FillElements and RemoveBlock keep the filledShapes count and the element occupancy in step with
 * the placed blocks. IsShapeFilled compares that count with the element total.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public class ShapeFigure : MonoBehaviour {

	public enum FigureConstruct {
		TriDefault = 0,
		Hex = 1,
		Square = 2,
		Diamond = 3
	}

	/// <summary>
	/// Grid spacings for the different figure types. ShapeElementUtils reads them for both element
	/// positions and polygon vertices.
	/// </summary>
	public static float SQR_DIST = 1.4f;
	public static float HEX_DIST = 1.05f;
	public static float HEX_DIST_X = 0.7f;
	public static float HEX_DIST_Y = 0.7f * Mathf.Sqrt(3f) / 2f;
	public static float SQUARE_DIST = 0.7f;
	public static float GEM_DIST_X = 0.7f * 3f;
	public static float GEM_DIST_Y = 0.7f * 3f * Mathf.Sqrt(3f) / 2f;

	public static float X_DIST = 0.72f;
	public static float Y_DIST = 1.26f;

	/// <summary>
	/// Vertical shift for triangle rows, indexed by rotationId. A rotated triangle sits 0.44 higher
	/// than an unrotated one in the same row.
	/// </summary>
	public static float[] Y_OFFSET = new float[] {
		0f,
		0.44f
	};
	
	public string shapeManifest;
	public string frameManifest;

	public FigureConstruct figureConstruct;
	public Vector3 shapeOffset = Vector3.zero;

	public Vector3 minV;
	public Vector3 maxV;

	public int filledShapes;
	public int shapeElementsCount;
	public List<ShapeBlock> occupyBlocks = new List<ShapeBlock>();

	public bool generateShapeManifest;
	public bool generateVisualShape;
	public bool printShapeData;
	public bool printTestData;


	public ShapeElement[] shapeElements;
	public ShapeElement leftMostElement;
	public ShapeElement rightMostElement;

	private ShapeDescriptor shapeDescriptor;

	void Update() {
		
		// ExecuteInEditMode makes this run in the editor, so these flags act as inspector buttons.
		// A manifest request is handled before a rebuild within the same frame.
		GenerateShapeManifest(false);
		GenerateVisualShape(false);
		
		// Only in the editor, each element is checked so that one whose sprite was deleted is
		// removed.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			if (shapeElements != null) {
				foreach (ShapeElement el in shapeElements) {
					if (el != null) {
						el.CheckSpriteEdit();
					}
				}
			}
		}

		if (printShapeData) {
			// Prints the manifests as two quoted, comma-terminated lines tagged DATA and FRAME,
			// ready to paste into a string list.
			Debug.Log(
				"\"" + name + " " + figureConstruct + " DATA " + 
				shapeElementsCount + " " +
				shapeManifest + " END\",\n\"" + 
				name + " " + figureConstruct + " FRAME " + 
				frameManifest + " END\","
			 );
			printShapeData = false;
		}

		if (printTestData) {
			ShapesGemOrganizer.PrintPatternManifest();
			printTestData = false;
		}
	}

	/// <summary>
	/// Marks the given elements as covered by the block and counts them. RemoveBlock undoes this
	/// using the block's occupiedElements, which PlaceBlock must have filled.
	/// </summary>
	public void FillElements(ShapeBlock selectedBlock, List<ShapeElement> selectedElements) {
		foreach (ShapeElement el in selectedElements) {
			el.shapeOccupy = true;
			el.occupyBlock = selectedBlock;
		}

		occupyBlocks.Add(selectedBlock);
		filledShapes += selectedElements.Count;
	}

	public void RemoveBlock(ShapeBlock block) {
		occupyBlocks.Remove(block);
		foreach (ShapeElement el in block.occupiedElements) {
			el.shapeOccupy = false;
			el.occupyBlock = null;
		}
		filledShapes -= block.occupiedElements.Length;
	}

	public bool IsShapeFilled() {
		// Uses >= so the figure still counts as filled if the counter ever exceeds the element
		// total.
		return filledShapes >= shapeElementsCount;
	}

	public void UpdateFilledElementsCount() {
		this.filledShapes = 0;
		// Without the include-inactive argument, occupied elements on inactive objects are not
		// counted.
		ShapeElement[] shapeElements = GetComponentsInChildren<ShapeElement>();
		foreach (ShapeElement el in shapeElements) {
			if (el.shapeOccupy) {
				this.filledShapes ++;
			}
		}
	}

	public void GenerateShapeManifest(bool force) {
		if (generateShapeManifest || force) {

			// A figure with no children keeps its existing manifest.
			if (transform.childCount == 0) {
				generateShapeManifest = false;
				return;
			}
			
			List<ShapePoint> shapePoints = new List<ShapePoint>();

			shapeElements = GetComponentsInChildren<ShapeElement>(true);
			shapeElementsCount = shapeElements.Length;
			string shapeBuilder = string.Empty;

			foreach (ShapeElement el in shapeElements) {
				// Each element adds its x, y and rotation id with surrounding spaces. For example,
				// elements (2,1,0) and (3,1,1) give " 2 1 0  3 1 1 ". The double spaces are
				// dropped later by RemoveEmptyEntries.
				shapeBuilder += " " + el.xPos + " " + el.yPos + " ";
				shapeBuilder += el.rotationId + " "; 

				ShapePoint sPoint = new ShapePoint();
				sPoint.x = el.xPos;
				sPoint.y = el.yPos;
				sPoint.r = el.rotationId;
				// The shape type comes from the figure construct, not from the element, so all
				// points in a figure share one type.
				sPoint.shapeType = ShapeFigureUtils.getShapeType(figureConstruct);
				sPoint.InitPosition();
				shapePoints.Add(sPoint);

				// The child objects are destroyed once serialized, so after this the figure exists
				// only as manifest text until GenerateVisualShape rebuilds it.
				DestroyImmediate(el.gameObject);
			}

			shapeManifest = shapeBuilder;
			frameManifest = ShapeFigureUtils.GetFrameManifest(figureConstruct, shapePoints);

			generateShapeManifest = false;
			shapeElements = null;

		}
	}
	
	public void GenerateVisualShape(bool force) {
		if (generateVisualShape || force) {

			// Rebuilds only an empty figure, so it never duplicates existing elements;
			// generateVisualShape stays set until the children are gone.
			if (transform.childCount > 0) {
				return;
			}

			int[,] elements;

			// A descriptor set by SetShapeDescriptor takes priority over the manifest text and
			// also overrides figureConstruct.
			if (shapeDescriptor != null) {
				elements = shapeDescriptor.elements;
				figureConstruct = shapeDescriptor.figureConstruct;
			} else {
				string[] shapeDatas = shapeManifest.Split(new char[] {' '},
				                                                  System.StringSplitOptions.RemoveEmptyEntries);

				// Tokens are read in triples; any trailing one or two tokens beyond the last full
				// triple are ignored.
				int n = shapeDatas.Length/3;
				elements = new int[n,3];

				for (int i=0,j=0;i<n;++i) {
					elements[i,0] = int.Parse(shapeDatas[j]);
					elements[i,1] = int.Parse(shapeDatas[j+1]);
					elements[i,2] = int.Parse(shapeDatas[j+2]);
					j += 3;
				}
			}

			for (int i=0;i<elements.GetLength(0);++i) {
				int x = elements[i,0];
				int y = elements[i,1];
				int r = elements[i,2];

				ShapeElement.ShapeType shapeType = ShapeFigureUtils.getShapeType(figureConstruct);
				
				GameObject go = new GameObject();
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				ShapeElement shapeElement = go.AddComponent<ShapeElement>();

				shapeElement.xPos = x;
				shapeElement.yPos = y;
				shapeElement.rotationId = r;
				shapeElement.shapeType = shapeType;

				ShapeElementUtils.InitShapeElement(shapeElement, figureConstruct);				

			}
		
			generateVisualShape = false;
			// The cached element list and count are refreshed from the new children before the
			// borders are measured.
			shapeElements = GetComponentsInChildren<ShapeElement>(true);
			shapeElementsCount = shapeElements.Length;
			this.leftMostElement = null;
			this.rightMostElement = null;

			UpdateBorders();
		}

	}

	/// <summary>
	/// Scans every vertex of every element in world space and records the extreme x and y values
	/// relative to the figure position. It also notes the elements with the smallest and largest
	/// world x. Requires shapeElements to be populated.
	/// </summary>
	public void UpdateBorders() {
		this.leftMostElement = null;
		this.rightMostElement = null;

		this.minV = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		this.maxV = new Vector3(float.MinValue, float.MinValue, float.MinValue);

		foreach (ShapeElement el in shapeElements) {

			if (leftMostElement == null || leftMostElement.transform.position.x > el.transform.position.x) {
				this.leftMostElement = el;
			}

			if (this.rightMostElement == null || this.rightMostElement.transform.position.x < el.transform.position.x) {
				this.rightMostElement = el;
			}

			for (int i=0;i<el.vertex.Length;++i) {
				this.minV.x = Mathf.Min(this.minV.x, el.transform.TransformPoint(el.vertex[i]).x);
				this.maxV.x = Mathf.Max(this.maxV.x, el.transform.TransformPoint(el.vertex[i]).x);
				this.minV.y = Mathf.Min(this.minV.y, el.transform.TransformPoint(el.vertex[i]).y);
				this.maxV.y = Mathf.Max(this.maxV.y, el.transform.TransformPoint(el.vertex[i]).y);
			}

		}

		minV = minV - this.transform.position;
		maxV = maxV - this.transform.position;

		// The offset is the negated midpoint of the bounds, which moves the bounds' center onto
		// the figure origin. For example, x bounds of -1 and 3 give an x offset of -1.
		shapeOffset = -(minV + maxV) /2f;
	}

	public Vector3 GetWorldOffset() {
		// Applies the figure's rotation and scale to shapeOffset and returns only the
		// displacement, without the figure position.
		return transform.TransformPoint(shapeOffset) - transform.position;
	}

	public bool HasBorder() {
		return leftMostElement != null;
	}

	public float GetLeftBorder() {
		if (this.leftMostElement != null) {
			// Borders lie one unit outside the outermost element centers. Both borders return 0
			// when UpdateBorders has not found any elements.
			return this.leftMostElement.transform.position.x - 1f;
		}
		return 0f;
	}

	public float GetRightBorder() {
		if (this.rightMostElement != null) {
			return this.rightMostElement.transform.position.x + 1f;
		}
		return 0f;
	}

	public void SetShapeDescriptor(ShapeDescriptor shapeDesc) {
		this.shapeDescriptor = shapeDesc;
	}
	public ShapeDescriptor GetShapeDescriptor() {
		return this.shapeDescriptor;
	}

}
