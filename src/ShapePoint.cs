/*
 * Works out the geometry of one element from its type, grid cell x and y, and rotation id r.
 * InitPosition needs those four fields set first. It takes the unrotated vertices, position and
 * center from ShapeElementUtils, then rotates the vertices and center together by the type's
 * angle; the negated angle makes positive values turn clockwise.
 */
using UnityEngine;

public class ShapePoint {
	
	public Vector2[] vertex;
	public Vector2 position;
	public Vector2 center;
	public ShapeElement.ShapeType shapeType;
	public int x;
	public int y;
	public int r;
	
	public void RotateVertices( float rotation ){
		Quaternion rot = Quaternion.Euler(0, 0, -rotation);
		for( int i = 0 ; i < vertex.Length ; ++i ){
			vertex[i] = rot * vertex[i];
		}
		center = rot * center;
	}
	
	public void InitPosition(){
		vertex = ShapeElementUtils.getElementVertex(shapeType);
		position = ShapeElementUtils.GetElementPos(shapeType,x,y,r);
		center = ShapeElementUtils.GetElementCenter(vertex);
		RotateVertices( ShapeElementUtils.GetAngleRotation(shapeType,r));
	}
}
