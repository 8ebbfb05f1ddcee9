/*
 * Static geometry tables shared by ShapeElement, ShapePoint and ShapeFigure. For each shape type
 * they give the polygon vertices, the grid-to-local position, the rotation count and angle, and
 * the sprite name, scale and offset. InitShapeElement and InitShapePoint apply these tables to a
 * live element or a data-only point. In each, the center is taken from the unrotated vertices
 * before the rotation is applied.
 */
using UnityEngine;

public class ShapeElementUtils {

		
	/// <summary>
	/// ShapePoint keeps its vertices in its own data, so the rotation is applied to the vertex
	/// array itself instead of to a transform.
	/// </summary>
	public static void InitShapePoint(ShapePoint sPoint) {

		sPoint.vertex = getElementVertex(sPoint.shapeType);		
		sPoint.position = GetElementPos(sPoint.shapeType, sPoint.x, sPoint.y, sPoint.r);
		sPoint.center = GetElementCenter(sPoint.vertex);
		sPoint.RotateVertices(GetAngleRotation(sPoint.shapeType, sPoint.r));

	}

	public static void InitShapeElement(ShapeElement sElement, ShapeFigure.FigureConstruct construct) {

		sElement.vertex = getElementVertex(sElement.shapeType);		
		Vector2 p = GetElementPos(sElement.shapeType, sElement.xPos, sElement.yPos, sElement.rotationId);
		// The z of -0.1 places elements in front of the figure plane and behind placed blocks at
		// -0.01.
		sElement.transform.localPosition = new Vector3(p.x, p.y, -0.1f);
		sElement.center = GetElementCenter(sElement.vertex);

		sElement.transform.localRotation = Quaternion.identity;
		// Rotation is about -z, which is clockwise as seen by a camera looking along +z.
		sElement.transform.Rotate(Vector3.back, GetAngleRotation(sElement.shapeType, sElement.rotationId));

		// The sprite is created only if the element has none, so re-running this on an element
		// keeps its existing sprite.
		InitElementSprite(sElement, WorldManager.GetSpriteCollection(construct));

	}

	/// <summary>
	/// Splits a full turn evenly over the type's rotation count, except SQUARE_WIDE, which spreads
	/// 180 degrees over its 2 states. For example, TRI_45 with r=1 gives 360*1/4 = 90, and
	/// SQUARE_WIDE with r=1 gives 180*1/2 = 90.
	/// </summary>
	public static float GetAngleRotation(ShapeElement.ShapeType shapeType, int r) {

		float angle = 360f;
		if (shapeType == ShapeElement.ShapeType.SQUARE_WIDE) {
			angle = 180f;
		}

		return angle * r/GetMaxRotation(shapeType);
		
	}

	/// <summary>
	/// Every defined ShapeType has a branch here, so the -1 default applies only to a value outside
	/// the enum.
	/// </summary>
	public static int GetMaxRotation(ShapeElement.ShapeType shapeType) {

		int maxrotation = -1;
		if (shapeType == ShapeElement.ShapeType.TRI_DEFAULT) {
			maxrotation = 2;
		} else if (shapeType == ShapeElement.ShapeType.SQUARE_SMALL) {
			maxrotation = 1;
		} else if (shapeType == ShapeElement.ShapeType.SQUARE_WIDE) {
			maxrotation = 2;
		} else if (shapeType == ShapeElement.ShapeType.TRI_45) {
			maxrotation = 4;
		} else if (shapeType == ShapeElement.ShapeType.HEX) {
			maxrotation = 1;
		} else if (shapeType == ShapeElement.ShapeType.SQUARE) {
			maxrotation = 1;
		} else if (shapeType == ShapeElement.ShapeType.GEM) {
			maxrotation = 6;
		}

		return maxrotation;
		
	}

	/// <summary>
	/// Builds a child GameObject holding a tk2dSprite, picks the sprite by a fixed name per shape
	/// type, and sets a fixed alpha of 0.9. The sprite's scale and local offset come from
	/// ShapeElement's static tables. Only TRI_DEFAULT and GEM sprites are offset from the element
	/// origin.
	/// </summary>
	public static void InitElementSprite(ShapeElement sElement, tk2dSpriteCollectionData spriteData) {
		if (sElement.sprite == null) {
			GameObject sprGo = new GameObject();
			sprGo.transform.parent = sElement.transform;
			sElement.sprite = sprGo.AddComponent<tk2dSprite>();

			if (sElement.shapeType == ShapeElement.ShapeType.TRI_DEFAULT) {
				sElement.sprite.SetSprite(spriteData, "glass_tri");
			} else if (sElement.shapeType == ShapeElement.ShapeType.SQUARE_SMALL) {
				sElement.sprite.SetSprite(spriteData, "square_14");
			} else if (sElement.shapeType == ShapeElement.ShapeType.SQUARE_WIDE) {
				sElement.sprite.SetSprite(spriteData, "square_24");
			} else if (sElement.shapeType == ShapeElement.ShapeType.TRI_45) {
				sElement.sprite.SetSprite(spriteData, "tri_24");
			} else if (sElement.shapeType == ShapeElement.ShapeType.HEX) {
				sElement.sprite.SetSprite(spriteData, "hex_base");
			} else if (sElement.shapeType == ShapeElement.ShapeType.SQUARE) {
				sElement.sprite.SetSprite(spriteData, "sq_base");
			} else if (sElement.shapeType == ShapeElement.ShapeType.GEM) {
				sElement.sprite.SetSprite(spriteData, "gem_base");
			}

			sElement.sprite.color = new Color(1f,1f,1f,0.9f);
			
			if (sElement.shapeType == ShapeElement.ShapeType.TRI_DEFAULT) {
				sElement.sprite.scale = ShapeElement.TRI_SCALE;
			} else if (sElement.shapeType == ShapeElement.ShapeType.SQUARE_SMALL || sElement.shapeType == ShapeElement.ShapeType.SQUARE_WIDE || sElement.shapeType == ShapeElement.ShapeType.TRI_45) {
				sElement.sprite.scale = ShapeElement.SQ_SCALE;
			} else if (sElement.shapeType == ShapeElement.ShapeType.HEX) {
				sElement.sprite.scale = ShapeElement.HEX_SCALE;
			} else if (sElement.shapeType == ShapeElement.ShapeType.SQUARE) {
				sElement.sprite.scale = ShapeElement.SQR_SCALE;
			} else if (sElement.shapeType == ShapeElement.ShapeType.GEM) {
				sElement.sprite.scale = ShapeElement.GEM_SCALE;
			}

			if (sElement.shapeType == ShapeElement.ShapeType.TRI_DEFAULT) {
				sElement.sprite.transform.localPosition = ShapeElement.TRI_GLASS_OFFSET;
			} else if (sElement.shapeType == ShapeElement.ShapeType.GEM) {
				sElement.sprite.transform.localPosition = ShapeElement.GEM_BASE_OFFSET;
			} else {
				sElement.sprite.transform.localPosition = Vector3.zero;
			}

			sElement.sprite.transform.localPosition = sElement.sprite.transform.localPosition;
			sElement.sprite.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Maps grid coordinates to a local position. SQUARE_SMALL, SQUARE_WIDE and TRI_45 have no
	/// branch and return zero.
	/// </summary>
	public static Vector2 GetElementPos(ShapeElement.ShapeType shapeType, int x, int y, int rotation) {
		
		Vector2 pos = Vector2.zero;

		if (shapeType == ShapeElement.ShapeType.TRI_DEFAULT) {

			// Triangle columns are 0.72 apart and rows 1.26 apart. The rotation id, which must be
			// 0 or 1, adds the Y_OFFSET row shift. Example: x=2, y=1, r=1 gives (1.44, 1.70).
			float px = x * ShapeFigure.X_DIST;
			float py = y * ShapeFigure.Y_DIST;
			pos = new Vector2(px, py + ShapeFigure.Y_OFFSET[rotation]);

		} else if (shapeType == ShapeElement.ShapeType.HEX) {

			float px = x * ShapeFigure.HEX_DIST;
			// Rows are two HEX_DIST_Y apart, and even columns are lifted by one HEX_DIST_Y so
			// neighbouring columns interlock. Example: x=0, y=0 gives y of about 0.606, and x=1,
			// y=0 gives y of 0.
			float py = y * 2f * ShapeFigure.HEX_DIST_Y + ((x % 2 == 0) ? ShapeFigure.HEX_DIST_Y : 0f);
			pos = new Vector2(px, py);

		} else if (shapeType == ShapeElement.ShapeType.SQUARE) {

			float px = x * ShapeFigure.SQR_DIST;
			float py = y * ShapeFigure.SQR_DIST;
			pos = new Vector2(px, py);

		} else if (shapeType == ShapeElement.ShapeType.GEM) {

			// Gem placement is delegated to ShapesGemOrganizer, which centers columns per row
			// before the gem spacing is applied.
			float px = ShapesGemOrganizer.
				GetCenteredX(x, y) * ShapeFigure.GEM_DIST_X;

			float py = ShapesGemOrganizer.
				GetCenteredY(y) * ShapeFigure.GEM_DIST_Y;

			pos = new Vector2(px, py);
		}

		return pos;
		
	}

	public static Vector2[] getElementVertex(ShapeElement.ShapeType shapeType) {

		Vector2[] v = null;

		if (shapeType == ShapeElement.ShapeType.TRI_DEFAULT) {

			// b is the height of an equilateral triangle with side TRI_A, about 1.212 for side
			// 1.4. The base spans -0.7 to 0.7, and the apex sits straight above the base center.
			float b = ShapeElement.TRI_A * Mathf.Sqrt(3f) * 0.5f;
			v = new Vector2[3];
			v[0] = ShapeElement.VERTEX_OFFSET + new Vector2(-ShapeElement.TRI_A/2f,0f);
			v[1] = ShapeElement.VERTEX_OFFSET + new Vector2(ShapeElement.TRI_A/2f,0f);
			v[2] = ShapeElement.VERTEX_OFFSET + new Vector2(0f,b);
            
        } else if (shapeType == ShapeElement.ShapeType.SQUARE_SMALL) {

            v = new Vector2[4];
			// A diamond with its corners on the axes, SQUARE_DIST away from the origin.
			// SQUARE_WIDE below doubles the horizontal reach only.
			v[0] = new Vector2(-ShapeFigure.SQUARE_DIST, 0f);
			v[1] = new Vector2(0f, -ShapeFigure.SQUARE_DIST);
			v[2] = new Vector2(ShapeFigure.SQUARE_DIST, 0f);
			v[3] = new Vector2(0f, ShapeFigure.SQUARE_DIST);
			
		} else if (shapeType == ShapeElement.ShapeType.SQUARE_WIDE) {
			
			v = new Vector2[4];
			v[0] = new Vector2(-2f * ShapeFigure.SQUARE_DIST, 0f);
			v[1] = new Vector2(0f, -ShapeFigure.SQUARE_DIST);
			v[2] = new Vector2(2f * ShapeFigure.SQUARE_DIST, 0f);
			v[3] = new Vector2(0f, ShapeFigure.SQUARE_DIST);			
		} else if (shapeType == ShapeElement.ShapeType.TRI_45) {

			v = new Vector2[3];
			v[0] = new Vector2(-1f * ShapeFigure.SQUARE_DIST, 0f);
			v[1] = new Vector2(0f, -ShapeFigure.SQUARE_DIST);
			v[2] = new Vector2(1f * ShapeFigure.SQUARE_DIST, ShapeFigure.SQUARE_DIST);

		} else if (shapeType == ShapeElement.ShapeType.HEX) {
			
			v = new Vector2[6];
			// A flat-topped hexagon: the left and right corners sit at ±HEX_DIST_X, and the top
			// and bottom edges at ±HEX_DIST_Y.
			v[0] = new Vector2(-ShapeFigure.HEX_DIST_X/2f, -ShapeFigure.HEX_DIST_Y);
			v[1] = new Vector2(ShapeFigure.HEX_DIST_X/2f, -ShapeFigure.HEX_DIST_Y);
			v[2] = new Vector2(ShapeFigure.HEX_DIST_X, 0f);
			v[3] = new Vector2(ShapeFigure.HEX_DIST_X/2f, ShapeFigure.HEX_DIST_Y);
			v[4] = new Vector2(-ShapeFigure.HEX_DIST_X/2f, ShapeFigure.HEX_DIST_Y);
			v[5] = new Vector2(-ShapeFigure.HEX_DIST_X, 0f);

		} else if (shapeType == ShapeElement.ShapeType.SQUARE) {
			
			v = new Vector2[4];
			v[0] = new Vector2(-ShapeFigure.SQR_DIST/2f, -ShapeFigure.SQR_DIST/2f);
			v[1] = new Vector2(ShapeFigure.SQR_DIST/2f, -ShapeFigure.SQR_DIST/2f);
			v[2] = new Vector2(ShapeFigure.SQR_DIST/2f, ShapeFigure.SQR_DIST/2f);
			v[3] = new Vector2(-ShapeFigure.SQR_DIST/2f, ShapeFigure.SQR_DIST/2f);
            
        } else if (shapeType == ShapeElement.ShapeType.GEM) {
			
			v = new Vector2[4];
			// The gem polygon hangs upward from its origin vertex, so the element position marks
			// its bottom point.
			v[0] = new Vector2(0f, 0f);
			v[1] = new Vector2(-ShapeFigure.GEM_DIST_X/4f, ShapeFigure.GEM_DIST_Y/2f);
			v[2] = new Vector2(0f, ShapeFigure.GEM_DIST_Y*2f/3f);
			v[3] = new Vector2(ShapeFigure.GEM_DIST_X/4f, ShapeFigure.GEM_DIST_Y/2f);
			
		}

		for (int i=0;i<v.Length;++i) {
			v[i] = v[i];
		}

		return v;
		
	}

	/// <summary>
	/// Plain average of the vertices, not the area centroid. For the triangle, this gives y =
	/// -0.392 + 1.212/3, about 0.012.
	/// </summary>
	public static Vector2 GetElementCenter(Vector2[] vertex) {
		Vector2 center = Vector2.zero;

		for (int i=0;i<vertex.Length;++i) {
			center += vertex[i];
		}

		return center / vertex.Length;
	}



}
