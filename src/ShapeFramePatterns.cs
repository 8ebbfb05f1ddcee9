using UnityEngine;

/// <summary>
/// Frame border patterns and the frame texture's regions. A pattern is one run of filled cells
/// around one lattice point of a figure's outline (a cell's r, -1 no cell, -2 any; row 0 is the
/// upper grid row); GetFrameManifest matches them and MeshCreator draws one piece per match. The
/// texture is a plain grid: one square per pattern, then the back colours 0, 1 and 2.
/// </summary>
public class ShapeFramePatterns {

	// Each ring lists the cells around one lattice point in circular order as {row, column, r}.
	// Triangle: the point above the lower middle (upward) cell.
	public static int[,,] TriFramePatterns = Build(2, 3,
		new int[] { 0,2,0, 0,1,1, 0,0,0, 1,0,1, 1,1,0, 1,2,1 });

	// Hex, cells A(1,0) B(1,1) C(0,0) D(0,1): A's upper right corner, then C's right corner.
	public static int[,,] HexFramePattern = Build(2, 2,
		new int[] { 1,0,0, 1,1,0, 0,0,0 },
		new int[] { 0,0,0, 1,1,0, 0,1,0 });

	// Square: the upper right corner of the first cell.
	public static int[,,] SqrFramePattern = Build(2, 2,
		new int[] { 1,0,0, 1,1,0, 0,1,0, 0,0,0 });

	// Gem: rows 3 and 2 hold the down and up kites of the first centre (columns 0-2) and of its
	// right neighbour (3-5); row 1 the down kites of the centre above right (0-2) and of its right
	// neighbour (3-5). Points: the centre, the midpoints to the right, to the upper right and
	// between those two, and the middles of the triangles of centres (first, right, above right) and
	// (right, above right, its right).
	public static int[,,] GemFramePattern = Build(4, 6,
		new int[] { 2,1,0, 2,2,1, 3,2,2, 3,1,3, 3,0,4, 2,0,5 },
		new int[] { 2,2,1, 2,3,5, 3,3,4, 3,2,2 },
		new int[] { 2,1,0, 1,0,4, 1,1,3, 2,2,1 },
		new int[] { 2,3,5, 1,1,3, 1,2,2, 2,4,0 },
		new int[] { 2,2,1, 2,3,5, 1,1,3 },
		new int[] { 2,4,0, 1,3,4, 1,2,2 });

	/// <summary>
	/// One pattern per run of 1 to n-1 of a ring's n cells, per start cell; other cells are -2.
	/// </summary>
	static int[,,] Build(int rows, int cols, params int[][] rings) {
		int count = 0;
		foreach (int[] ring in rings) {
			count += ring.Length / 3 * (ring.Length / 3 - 1);
		}
		int[,,] patterns = new int[count, rows, cols];
		int p = 0;
		foreach (int[] ring in rings) {
			int n = ring.Length / 3;
			for (int start = 0; start < n; ++start) {
				for (int run = 1; run < n; ++run, ++p) {
					for (int i = 0; i < rows * cols; ++i) {
						patterns[p, i / cols, i % cols] = -2;
					}
					for (int c = 0; c < n; ++c) {
						patterns[p, ring[3 * c], ring[3 * c + 1]] = (c - start + n) % n < run ? ring[3 * c + 2] : -1;
					}
				}
			}
		}
		return patterns;
	}

	public static float GetFrameScale(ShapeFigure.FigureConstruct construct) {
		// Half a piece's height: pieces reach halfway along each edge from their point.
		if (construct == ShapeFigure.FigureConstruct.Diamond)
			return 1.1f;
		return construct == ShapeFigure.FigureConstruct.TriDefault ? ShapeFigure.X_DIST : 0.7f;
	}

	public static float GetFrameAspect(ShapeFigure.FigureConstruct construct) {
		return construct == ShapeFigure.FigureConstruct.Diamond ? 1.5f : 1f;
	}

	/// <summary>
	/// From the matched window's first cell to the piece's point; a hex piece sits between its two
	/// corners and a gem piece on the first triangle centre, with its other points around it.
	/// </summary>
	public static Vector2 GetOffset(ShapeFigure.FigureConstruct construct) {
		if (construct == ShapeFigure.FigureConstruct.Hex)
			return new Vector2(ShapeFigure.HEX_DIST / 2f, 1.5f * ShapeFigure.HEX_DIST_Y);
		if (construct == ShapeFigure.FigureConstruct.Square)
			return new Vector2(ShapeFigure.SQR_DIST / 2f, ShapeFigure.SQR_DIST / 2f);
		if (construct == ShapeFigure.FigureConstruct.Diamond)
			return new Vector2(ShapeFigure.GEM_DIST_X / 2f, ShapeFigure.GEM_DIST_Y / 3f);
		return new Vector2(ShapeFigure.X_DIST, 0.85f);
	}

	/// <summary>
	/// {size, origin} of back colour 0 (no points), 1 (some) or 2 (full).
	/// </summary>
	public static Vector2[] GetBackFrame(ShapeFigure.FigureConstruct construct, int color) {
		return GetRegion(construct, GetPatterns(construct).GetLength(0) + color);
	}

	/// <summary>
	/// {size, origin} of pattern r's piece.
	/// </summary>
	public static Vector2[] GetBorderFrame(ShapeFigure.FigureConstruct construct, int r) {
		return GetRegion(construct, r);
	}

	static Vector2[] GetRegion(ShapeFigure.FigureConstruct construct, int i) {
		int side = 1;
		while (side * side < GetPatterns(construct).GetLength(0) + 3) {
			side++;
		}
		float size = 1f / side;
		return new Vector2[] { new Vector2(size, size), new Vector2(i % side * size, i / side * size) };
	}

	static int[,,] GetPatterns(ShapeFigure.FigureConstruct construct) {
		if (construct == ShapeFigure.FigureConstruct.Hex)
			return HexFramePattern;
		if (construct == ShapeFigure.FigureConstruct.Square)
			return SqrFramePattern;
		if (construct == ShapeFigure.FigureConstruct.Diamond)
			return GemFramePattern;
		return TriFramePatterns;
	}
}
