/*
 * Turns a ShapeDescriptor into a single mesh on this GameObject. CreateFigureMesh splits each cell
 * from ShapeFigureUtils into triangles, enlarging each cell by 5% around its center, and adds a
 * rectangle quad for each frame point. It then hands both vertex groups, with UVs in the same
 * order, to CreateMesh. Cell UVs spread one ShapeFramePatterns rectangle across the bounds of all
 * cell vertices, while each border quad maps a whole rectangle chosen by the point's r.
 * CenterToLocal and UpdateBackUvs reuse the stored cell vertices, so they reflect the latest
 * CreateFigureMesh call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds one mesh from two vertex groups: cell triangles in backVertexList followed by border
/// quads in borderVertexList. UV arrays are laid out in the same order, so both lists must stay
/// index-aligned with the mesh vertices.
/// </summary>
public class MeshCreator : MonoBehaviour
{
    /// <summary>
    /// Cell vertices from the latest build, kept so CenterToLocal and UpdateBackUvs can read them
    /// later; they form the first part of the mesh vertex array.
    /// </summary>
    private List<Vector3> backVertexList = new List<Vector3>();
    /// <summary>
    /// Border vertices from the latest build, six per frame point with r below 100, stored after
    /// the z shift and placed after the cell vertices in the mesh.
    /// </summary>
    private List<Vector3> borderVertexList = new List<Vector3>();


    /// <summary>
    /// Needs a MeshRenderer, which CreateMesh adds if absent, so call this after a mesh is built
    /// unless a renderer already exists.
    /// </summary>
    public void setMaterial(Material material)
    {
        GetComponent<MeshRenderer>().material = material;
    }

    /// <summary>
    /// Moves the object so the x/y midpoint of the cell vertices lands at locPos. The z bounds stay
    /// at MaxValue and MinValue, which sum to 0, so center.z is 0; with an empty list x and y also
    /// sum to 0 and the object goes to locPos. Example: cell x from 2 to 6 gives center.x -4, so
    /// with an identity transform localPosition.x becomes locPos.x - 4.
    /// </summary>
    public void CenterToLocal(Vector3 locPos)
    {
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (Vector3 v in backVertexList)
        {
            min.x = Mathf.Min(min.x, v.x);
            max.x = Mathf.Max(max.x, v.x);
            min.y = Mathf.Min(min.y, v.y);
            max.y = Mathf.Max(max.y, v.y);
        }
        Vector3 center = -(min + max) / 2;
        // TransformPoint minus position removes only the translation, so the offset passes through
        // this object's rotation and scale.
        transform.localPosition = locPos + (transform.TransformPoint(center) - transform.position);
    }

    /// <summary>
    /// Example: pos (2,0), center (1,0), scale 1.05 gives 1.05*(1,0)+(1,0) = (2.05,0).
    /// </summary>
    public Vector2 ScaleAroundCenter(Vector2 pos, Vector2 center, float scale)
    {
        return scale * (pos - center) + center;
    }

    /// <summary>
    /// Scales vertex i around the cell's own center, then adds the cell position; stored as a
    /// Vector3, the result gets z 0.
    /// </summary>
    public Vector2 GetVertexPos(ShapePoint sPoint, int i, float scale)
    {
        return sPoint.position + ScaleAroundCenter(sPoint.vertex[i], sPoint.center, scale);
    }

    public void CreateFigureMesh(ShapeDescriptor shapeDesc, bool gameFrame)
    {
        backVertexList.Clear();
        List<ShapePoint> pointList = ShapeFigureUtils.GetElementList(shapeDesc);
        float scale = 1.05f;
        for (int i = 0; i < pointList.Count; i++)
        {
            // Each shape is split as a fan around vertex 0 with corners in descending order: one
            // triangle for TriDefault, four for Hex, two for Square and Diamond. A construct
            // matching none of these adds no cell vertices.
            if (shapeDesc.figureConstruct == ShapeFigure.FigureConstruct.TriDefault)
            {
                backVertexList.Add(GetVertexPos(pointList[i], 2, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 1, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 0, scale));
            }
            else if (shapeDesc.figureConstruct == ShapeFigure.FigureConstruct.Hex)
            {
                backVertexList.Add(GetVertexPos(pointList[i], 2, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 1, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 0, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 3, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 2, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 0, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 4, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 3, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 0, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 5, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 4, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 0, scale));
            }
            else if (shapeDesc.figureConstruct == ShapeFigure.FigureConstruct.Square)
            {
                backVertexList.Add(GetVertexPos(pointList[i], 2, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 1, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 0, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 3, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 2, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 0, scale));
            }
            else if (shapeDesc.figureConstruct == ShapeFigure.FigureConstruct.Diamond)
            {
                backVertexList.Add(GetVertexPos(pointList[i], 2, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 1, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 0, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 3, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 2, scale));
                backVertexList.Add(GetVertexPos(pointList[i], 0, scale));
            }
        }

        List<ShapePoint> frameList = ShapeFigureUtils.GetFrameList(shapeDesc);
        float frameScale = ShapeFramePatterns.GetFrameScale(shapeDesc.figureConstruct);
        float frameAspect = ShapeFramePatterns.GetFrameAspect(shapeDesc.figureConstruct);
        borderVertexList.Clear();
        for (int i = 0; i < frameList.Count; i++)
        {
            // Border quads are only emitted for r below 100; GetBorderUv skips the same points.
            if (frameList[i].r < 100)
            {
                Vector2 offset = ShapeFramePatterns.GetOffset(shapeDesc.figureConstruct);
                // Two triangles over a rectangle centered on the point, half-width
                // frameScale*frameAspect and half-height frameScale; this corner order must match
                // the UV order in GetBorderUv.
                borderVertexList.Add(frameList[i].position + offset + frameScale * new Vector2(frameAspect * -1, -1));
                borderVertexList.Add(frameList[i].position + offset + frameScale * new Vector2(frameAspect * -1, 1));
                borderVertexList.Add(frameList[i].position + offset + frameScale * new Vector2(frameAspect * 1, 1));
                borderVertexList.Add(frameList[i].position + offset + frameScale * new Vector2(frameAspect * -1, -1));
                borderVertexList.Add(frameList[i].position + offset + frameScale * new Vector2(frameAspect * 1, 1));
                borderVertexList.Add(frameList[i].position + offset + frameScale * new Vector2(frameAspect * 1, -1));
            }
        }

        // Border vertices end at z -0.1 while cell vertices stay at z 0, separating the two layers
        // along z.
        for (int i = 0; i < borderVertexList.Count; i++)
        {
            borderVertexList[i] += 0.1f * Vector3.back;
        }

        int backColor;
        // A game frame uses color 0 instead of the color stored for this descriptor.
        if (gameFrame)
        {
            backColor = 0;
        }
        else
        {
            backColor = LostShapesData.GetBackColor(shapeDesc);
        }
        // Back UVs come from the enlarged cell vertices, so their bounds include the 5% growth.
        List<Vector2> backUvs = MeshCreator.GetBackUv(shapeDesc.figureConstruct, backVertexList, backColor);
        List<Vector2> borderUvs = MeshCreator.GetBorderUv(shapeDesc.figureConstruct, frameList);

        List<Vector3> vertexList = new List<Vector3>();
        List<Vector2> uvList = new List<Vector2>();
        // Vertices and UVs are appended in the same order, so index k of each list describes the
        // same vertex.
        vertexList.AddRange(backVertexList);
        vertexList.AddRange(borderVertexList);
        uvList.AddRange(backUvs);
        uvList.AddRange(borderUvs);
        CreateMesh(vertexList, uvList);
    }

    public void UpdateBackUvs(ShapeDescriptor shapeDesc)
    {
        // This assumes backVertexList still holds the vertices from the last CreateFigureMesh call.
        // The back UVs occupy the first backVertexList.Count slots of the mesh UV array, so only
        // that prefix is overwritten and the border UVs are kept.
        List<Vector2> backUvs = MeshCreator.GetBackUv(shapeDesc.figureConstruct, backVertexList, LostShapesData.GetBackColor(shapeDesc));
        // Mesh.uv returns a copy, so the edited array only takes effect once it is assigned back
        // below.
        Vector2[] uvArray = GetComponent<MeshFilter>().mesh.uv;
        for (int i = 0; i < backUvs.Count; i++)
        {
            uvArray[i] = backUvs[i];
        }
        GetComponent<MeshFilter>().mesh.uv = uvArray;
    }

    /// <summary>
    /// Builds an unindexed mesh where index i points to vertex i, so every three consecutive points
    /// form one triangle and no vertex is shared; the point count must be a multiple of three and
    /// uvs must match it in length.
    /// </summary>
    public void CreateMesh(List<Vector3> pointList, List<Vector2> uvs)
    {
        List<Vector3> vertexList = new List<Vector3>();
        List<int> indexList = new List<int>();
        for (int i = 0; i < pointList.Count; i++)
        {
            vertexList.Add(pointList[i]);
            indexList.Add(i);
        }

        if (gameObject.GetComponent<MeshFilter>() == null)
        {
            gameObject.AddComponent<MeshFilter>();
        }

        if (gameObject.GetComponent<MeshRenderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }

        Vector3[] vertexArray = vertexList.ToArray();
        Vector2[] uvArray = uvs.ToArray();
        int[] indexArray = indexList.ToArray();

        // Each call replaces the filter's mesh with a new one; vertices are assigned before
        // triangles so the indices refer to existing vertices.
        Mesh mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;
        mesh.vertices = vertexArray;
        mesh.uv = uvArray;
        mesh.triangles = indexArray;

        // Because no vertices are shared, the recalculated normals give every triangle flat
        // shading.
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }

    /// <summary>
    /// Normalizes each vertex's x and y to the bounds of all vertices, ignoring z, then maps them
    /// into the rectangle with size backFrame[0] and origin backFrame[1]. Example: x bounds 0 to 4,
    /// vertex x 1, backFrame[0].x 0.5 and backFrame[1].x 0.25 give u = 0.25 + 0.5*1/4 = 0.375. If
    /// every vertex shares one x or y, that delta is 0 and the division gives NaN.
    /// </summary>
    public static List<Vector2> GetBackUv(ShapeFigure.FigureConstruct construct, List<Vector3> vertexList, int color)
    {
        List<Vector2> uvList = new List<Vector2>();

        float minX = float.MaxValue;
        float maxX = float.MinValue;
        float minY = float.MaxValue;
        float maxY = float.MinValue;
        for (int i = 0; i < vertexList.Count; i++)
        {
            if (vertexList[i].x < minX)
            {
                minX = vertexList[i].x;
            }
            if (vertexList[i].x > maxX)
            {
                maxX = vertexList[i].x;
            }
            if (vertexList[i].y < minY)
            {
                minY = vertexList[i].y;
            }
            if (vertexList[i].y > maxY)
            {
                maxY = vertexList[i].y;
            }
        }

        float deltaX = maxX - minX;
        float deltaY = maxY - minY;
        Vector2[] backFrame = ShapeFramePatterns.GetBackFrame(construct, color);
        for (int i = 0; i < vertexList.Count; i++)
        {
            uvList.Add(backFrame[1] + new Vector2(backFrame[0].x * (vertexList[i].x - minX) / deltaX, backFrame[0].y * (vertexList[i].y - minY) / deltaY));
        }
        return uvList;
    }

    public static List<Vector2> GetBorderUv(ShapeFigure.FigureConstruct construct, List<ShapePoint> pointList)
    {
        List<Vector2> uvList = new List<Vector2>();
        for (int i = 0; i < pointList.Count; i++)
        {
            // Like the border quads, points with r of 100 or more get no UVs.
            if (pointList[i].r >= 100)
            {
                continue;
            }
            // The quad's lower-left corner gets borderFrame[1] and its upper-right gets
            // borderFrame[1] plus borderFrame[0], so the whole rectangle picked by r covers the
            // quad.
            Vector2[] borderFrame = ShapeFramePatterns.GetBorderFrame(construct, pointList[i].r);
            uvList.Add(borderFrame[1] + new Vector2(0, 0));
            uvList.Add(borderFrame[1] + new Vector2(0, borderFrame[0].y));
            uvList.Add(borderFrame[1] + new Vector2(borderFrame[0].x, borderFrame[0].y));
            uvList.Add(borderFrame[1] + new Vector2(0, 0));
            uvList.Add(borderFrame[1] + new Vector2(borderFrame[0].x, borderFrame[0].y));
            uvList.Add(borderFrame[1] + new Vector2(borderFrame[0].x, 0));
        }
        return uvList;
    }
}
