// Rules of the figure's cells: the frame pieces of ShapeFigureUtils.GetFrameManifest, the figure mesh,
// ShapeElement.CollisionCheck and RotateElement.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using C = ShapeFigure.FigureConstruct;

[Collection("engine")]
public class ShapeRulesTests {
	// One frame piece per lattice point on the outline, none inside: its manifest has 3 numbers a piece.
	static int Pieces(C construct, params (int x, int y, int r)[] cells) {
		List<ShapePoint> list = cells.Select(c => new ShapePoint { x = c.x, y = c.y, r = c.r }).ToList();
		string manifest = ShapeFigureUtils.GetFrameManifest(construct, list);
		return manifest.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Length / 3;
	}

	static (int, int, int) Gem(int k, int w) => (k, w, ShapesGemOrganizer.GetRotationId(k, w));

	[Fact]
	public void FrameManifestHasAPiecePerOutlineCornerAndNoneInside() {
		// Square: a cell has 4 corners; a 3x3 block 12 outline points and 4 inner ones.
		Assert.Equal(4, Pieces(C.Square, (2, -3, 0)));
		var block = from x in Enumerable.Range(0, 3) from y in Enumerable.Range(0, 3) select (x, y, 0);
		Assert.Equal(12, Pieces(C.Square, block.ToArray()));
		// Triangle: rows alternate up (0) and down (1) cells; a cell has 3 corners, six cells round a
		// point make a hexagon with 6.
		Assert.Equal(3, Pieces(C.TriDefault, (4, 1, 0)));
		Assert.Equal(3, Pieces(C.TriDefault, (5, 1, 1)));
		Assert.Equal(6, Pieces(C.TriDefault, (0, 0, 1), (1, 0, 0), (2, 0, 1), (0, 1, 0), (1, 1, 1), (2, 1, 0)));
		// Hex: even columns sit half a row up; a cell has 6 corners, a cell with its six neighbours 18.
		Assert.Equal(6, Pieces(C.Hex, (2, 3, 0)));
		Assert.Equal(6, Pieces(C.Hex, (3, 3, 0)));
		Assert.Equal(18, Pieces(C.Hex, (1, 0, 0), (1, 1, 0), (1, -1, 0), (0, 0, 0), (0, -1, 0), (2, 0, 0), (2, -1, 0)));
		// Gem: each kite has 4 corners, wherever it lies and however it turns; the six kites round a
		// centre (three k by two w) make a hexagon with 6 corners and 6 edge midpoints.
		// Rows w 0 and 1 are plain, -2 and -1 shifted.
		for (int w = -2; w <= 1; w++) {
			for (int k = -1; k <= 1; k++) {
				Assert.True(Pieces(C.Diamond, Gem(k, w)) == 4, "gem " + k + " " + w);
			}
			if (w % 2 != 0) {
				Assert.Equal(12, Pieces(C.Diamond, Gem(-1, w - 1), Gem(0, w - 1), Gem(1, w - 1), Gem(-1, w), Gem(0, w), Gem(1, w)));
			}
		}
	}

	[Fact]
	public void CollisionCheckTestsTheWorldPolygon() {
		Engine.Reset();
		ShapeElement el = new GameObject("el").AddComponent<ShapeElement>();
		// A diamond reaching 0.7 from its centre, moved and scaled by 2.
		el.vertex = ShapeElementUtils.getElementVertex(ShapeElement.ShapeType.SQUARE_SMALL);
		el.transform.position = new Vector3(5f, 0f, 0f);
		el.transform.localScale = 2f * Vector3.one;
		Assert.True(el.CollisionCheck(new Vector3(5.5f, 0f, 0f)));  // its ray passes a corner: counted once
		Assert.True(el.CollisionCheck(new Vector3(6.3f, 0f, 0f)));
		Assert.False(el.CollisionCheck(new Vector3(5.8f, 0.8f, 0f)));
		Assert.False(el.CollisionCheck(new Vector3(0.5f, 0f, 0f)));
		el.transform.rotation = Quaternion.Euler(0f, 0f, 45f);
		Assert.True(el.CollisionCheck(new Vector3(5.8f, 0.8f, 0f)));
		// A concave L: its notch is outside though rays from it cross the outline twice.
		el.transform.rotation = Quaternion.identity;
		el.transform.localScale = Vector3.one;
		el.vertex = new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 2), new Vector2(0, 2) };
		Assert.False(el.CollisionCheck(new Vector3(6.5f, 1.5f, 0f)));
		Assert.True(el.CollisionCheck(new Vector3(5.5f, 1.5f, 0f)));
	}

	[Fact]
	public void FigureMeshGivesNoBorderUvsToFramePointsFrom100() {
		Engine.Reset();
		ShapeDescriptor desc = new ShapeDescriptor();
		desc.ParseData("s Square DATA 1 0 0 0 END", "s Square FRAME 0 0 1 1 0 100 END");
		MeshCreator creator = new GameObject("back").AddComponent<MeshCreator>();
		creator.CreateFigureMesh(desc, true);
		Mesh mesh = creator.GetComponent<MeshFilter>().mesh;
		Assert.Equal(12, mesh.vertices.Length);  // a cell's two triangles and one border quad
		Assert.Equal(mesh.vertices.Length, mesh.uv.Length);
	}

	[Fact]
	public void RotateElementTurnsAWideSquareAQuarterAStep() {
		Engine.Reset();
		ShapeElement el = new GameObject("el").AddComponent<ShapeElement>();
		el.shapeType = ShapeElement.ShapeType.SQUARE_WIDE;
		el.RotateElement();
		Assert.Equal(1, el.rotationId);
		Assert.True(el.transform.TransformPoint(Vector3.right) == Vector3.down);
	}
}
