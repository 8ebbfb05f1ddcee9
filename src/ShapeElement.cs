/*
 * One cell of a shape figure: a polygon in local space with a grid position, a rotation id and an
 * occupancy mark for the block that fills it. It runs in edit mode, where inspector flags trigger
 * debug drawing or a center recompute once. CollisionCheck is the point-in-polygon hit test. The
 * parent lookups find the owning block or figure, and CheckSpriteEdit deletes an element whose
 * sprite has been removed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShapeElement : MonoBehaviour {
	
	public enum ShapeType {
		TRI_DEFAULT = 0,
		SQUARE_SMALL = 1,
		SQUARE_WIDE = 2,
		TRI_45 = 3,
		HEX = 4,
		SQUARE = 5,
		GEM = 6
	}

	public static float TRI_A = 1.4f;
	/// <summary>
	/// Shifts triangle vertices down by 0.392, which brings the triangle centroid close to the
	/// element origin.
	/// </summary>
	public static Vector2 VERTEX_OFFSET = 0.28f * TRI_A * new Vector2(0f,-1f);
	public static Vector3 TRI_GLASS_OFFSET = 0.22f * Vector3.up + 0.005f * Vector3.left;
	public static Vector3 GEM_BASE_OFFSET = 0.6f * Vector3.up + 0.005f * Vector3.left;

	public static Vector3 TRI_SCALE = 0.5345f * Vector3.one;
	public static Vector3 SQ_SCALE = 0.504f * Vector3.one;
	public static Vector3 HEX_SCALE = 0.504f * Vector3.one;
	public static Vector3 SQR_SCALE = 0.504f * Vector3.one;
	public static Vector3 GEM_SCALE = 0.436464f * Vector3.one;

	public ShapeType shapeType;

	public int xPos;
	public int yPos;
	public Vector2[] vertex;
	public Vector2 center;

	public bool shapeOccupy;
	public ShapeBlock occupyBlock;

	public int maxRotationId;
	public int rotationId;

	public tk2dBaseSprite sprite;



	public bool drawDebugLines;
	public bool initCenterPosition;

	void Update() {

		// Each flag acts as a one-shot inspector button and is cleared after it runs. Lines stay
		// visible for three seconds.
		if (drawDebugLines) {			
			int j = vertex.Length-1;

			// j trails i by one and starts at the last vertex, so every edge, including the
			// closing edge, is visited.
			for (int i=0;i<vertex.Length;++i) {
				Vector3 v1 = transform.TransformPoint(vertex[i]);
				Vector3 v2 = transform.TransformPoint(vertex[j]);
				Vector3 center2d = transform.TransformPoint(center);

				Debug.DrawLine(v1,v2, Color.white, 3f);
				Debug.DrawLine(center2d,v2, Color.white, 3f);

				j = i;
			}

			drawDebugLines = false;
		}

		if (initCenterPosition) {
			center = ShapeElementUtils.GetElementCenter(vertex);
			initCenterPosition = false;			
		}
	}

	public void RotateId() {
		// Wraps at the shape type's rotation count. For example, TRI_45 cycles through 0, 1, 2, 3,
		// 0.
		rotationId = (rotationId + 1) % ShapeElementUtils.GetMaxRotation(shapeType);
	}
	
	public void RotateElement() {

		RotateId();

		// Resetting to identity first makes the result depend only on rotationId, so repeated
		// calls do not stack angles.
		transform.localRotation = Quaternion.identity;
		float angle = ShapeElementUtils.GetAngleRotation(shapeType, rotationId);
		transform.Rotate(Vector3.back, angle);
	}

	/// <summary>
	/// Even-odd ray test: counts how many polygon edges a horizontal ray from the point crosses to
	/// its left. An odd count means inside. Vertices are moved to world space, so the point must be
	/// in world coordinates.
	/// </summary>
	public bool CollisionCheck(Vector3 point) {
		bool oddNodes = false;

		int j = vertex.Length-1;

		for (int i=0;i<vertex.Length;++i) {
			Vector3 v1 = transform.TransformPoint(vertex[i]);
			Vector3 v2 = transform.TransformPoint(vertex[j]);

            // The asymmetric < and >= treat a vertex lying exactly on the ray's height as above
            // it, so it is not counted twice by its two edges.
            if ((v1.y < point.y && v2.y >= point.y) ||
                (v2.y < point.y && v1.y >= point.y)) {
                if (v1.x <= point.x || v2.x <= point.x) {
                    // This is the x where the edge crosses the point's height. The division is
                    // safe because the check above guarantees v1.y and v2.y differ.
                    if((v1.x + (point.y - v1.y) / (v2.y - v1.y) * (v2.x - v1.x)) < point.x) {
                        oddNodes = !oddNodes;
                    }
                }
            }
			
			j = i;
		}
		
		return oddNodes;
	}

	public ShapeBlock GetShapeElement() {
		// Only a direct parent ShapeBlock is found; the result is null when the element sits under
		// a figure.
		return transform.parent.GetComponent<ShapeBlock>();
	}

	public ShapeFigure GetShapeFigure() {		
		// An element can sit directly under a figure, or under a block that was parented to the
		// figure by PlaceBlock, so the grandparent is tried second.
		if (transform.parent.GetComponent<ShapeFigure>() != null) {
			return transform.parent.GetComponent<ShapeFigure>();
		} else {
			return transform.parent.parent.GetComponent<ShapeFigure>();
		}
	}

	public void CheckSpriteEdit() {
		// Lets deleting an element's sprite in the editor remove the whole element on the figure's
		// next editor update.
		if (sprite == null) {
			DestroyImmediate(gameObject);
		}
	}

	
}
