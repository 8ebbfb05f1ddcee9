using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ear-clipping triangulation that uses only the x and y of each point.
/// </summary>
public class Triangulator
{
	public Triangulator() 
	{
	}
	
	// triangulate the list of points in v_points
	public static int [] Triangulate(List<Vector3> v_points)
	{
		// vertex count
		List<int> indices = new List<int>();
		
		int n = v_points.Count;
		// Fewer than 3 points gives an empty index array.
		if ( n < 3 )
			return indices.ToArray();
		
		int [] V = new int[n];
		
		//  we want a counter-clockwise polygon in V
		if ( 0.0f < Area(v_points) ) {
			for ( int v = 0; v < n; v++ )
				V[v] = v;
		} else {
			for ( int v = 0; v < n; v++ )
				V[v] = ( n - 1 ) - v;
		}
		
		int nv = n;
		
		//  remove nv-2 Vertices, creating 1 triangle every time
		int count = 2 * nv;   // error detection
		
		int m = 0;
		
		for ( int v = nv - 1; nv > 2; ) {
			// if we loop, it is probably a non-simple polygon
			if ( 0 >= ( count-- ) ) {
				// non-simple poly, return what we have
				return indices.ToArray();
			}
			
			// three consecutive vertices in current polygon, <u,v,w>
			int u = v;
			if ( nv <= u ) // previous
				u = 0;
			v = u + 1;
			if ( nv <= v ) // new v
				v = 0;
			int w = v + 1;
			if ( nv <= w )
				w = 0;
			
			if ( Snip( v_points, u, v, w, nv, V ) ) {
				// true names of the vertices
				int a = V[u];
				int b = V[v];
				int c = V[w];
				
				// output Triangle
				indices.Add( a );
				indices.Add( b );
				indices.Add( c );
				
				m++;
				
				// remove v from the remaining polygon
				int s, t;
				// Shifts V down by one to drop the clipped ear v, keeping the remaining vertices
				// in order.
				for ( s = v, t = v + 1; t < nv; s++, t++ )
					V[s] = V[t];
				
				nv--;
				
				// reset error detection counter
				count = 2 * nv;
			}
		}
		
		// Reversing the list flips each triangle's winding, and also reverses the order of the
		// triangles.
		indices.Reverse();
		return indices.ToArray();
	}
	
	// calculate area of the contour defined by v_points
	public static float Area(List<Vector3> v_points)
	{
		int n = v_points.Count;
		float A = 0.0f;
		
		for ( int p = n - 1, q = 0; q < n; p = q++ ) {
			Vector2 p1 = v_points[p];
			Vector2 p2 = v_points[q];
			// Shoelace formula: the result is positive for a counter-clockwise contour. For
			// example, the unit square (0,0),(1,0),(1,1),(0,1) gives 1.
			A += p1.x * p2.y - p2.x * p1.y;
		}
		
		return ( A * 0.5f );
	}
	
	// sees if U, V, W is a valid triangle using
	// the vertices with indices in V from the polygon formed by v_points
	public static bool Snip(List<Vector3> v_points, int u, int v, int w, int n, int [] V)
	{
		int p;
		Vector2 A = v_points[V[u]];
		Vector2 B = v_points[V[v]];
		Vector2 C = v_points[V[w]];
		// A corner that is reflex or nearly collinear (cross product below Epsilon) cannot be an
		// ear.
		if ( Mathf.Epsilon > ( ( ( B.x - A.x ) * ( C.y - A.y ) ) - ( ( B.y - A.y ) * ( C.x - A.x ) ) ) ) {
			return false;
		}
		
		for ( p = 0; p < n; p++ ) {
			if ( ( p == u ) || ( p == v ) || ( p == w ) )
				continue;
			
			Vector2 P = v_points[V[p]];
			
			if ( InsideTriangle( A, B, C, P ) ) {
				return false;
			}
		}
		
		return true;
	}
	
	// sees if a point is within the bounds of a triangle
	public static bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
	{
		float ax = C.x - B.x;
		float ay = C.y - B.y;
		float bx = A.x - C.x;
		float by = A.y - C.y;
		float cx = B.x - A.x;
		float cy = B.y - A.y;
		float apx = P.x - A.x;
		float apy = P.y - A.y;
		float bpx = P.x - B.x;
		float bpy = P.y - B.y;
		float cpx = P.x - C.x;
		float cpy = P.y - C.y;
		
		float aCROSSbp;
		float cCROSSap;
		float bCROSScp;
		
		aCROSSbp = ax * bpy - ay * bpx;
		cCROSSap = cx * apy - cy * apx;
		bCROSScp = bx * cpy - by * cpx;
		
		// Points exactly on an edge count as inside, so a vertex touching the candidate ear blocks
		// it.
		return ( ( aCROSSbp >= 0.0f ) && ( bCROSScp >= 0.0f ) && ( cCROSSap >= 0.0f ) );
	}
}
