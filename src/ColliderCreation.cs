/*
 * Builds a vertical wall mesh of height wallHeight along a line of points, and gives the same mesh
 * to the object's MeshFilter and MeshCollider. OnEnable makes sure both components exist. Outside
 * play mode, OnValidate rebuilds the wall whenever an inspector value changes. The points are
 * walked backwards and then forwards, so each segment gets faces wound both ways and the wall has
 * two sides.
 */
using System.Collections.Generic;
using UnityEngine;


public class ColliderCreation : MonoBehaviour
{
    #region DebugカテゴリVARIABLE
    [Header("DEBUG")]

    public float dotSize;

    public bool isWallDebugEnabled;

    public bool previewAllGizmos;

    public Color colorWallDebug;

    public Color colorWallDebugOutline;

    #endregion

    #region SettingsカテゴリVARIABLE
    [Header("Settings")]

    public bool autoClose;

    public float wallHeight;

    public List<Vector3> targetPointList;
    /// <summary>
    /// Derived from targetPointList and rebuilt from scratch on every Refresh, so edits to it do
    /// not last.
    /// </summary>
    internal List<Vector3> pointList;

    #endregion

    /// <summary>
    /// 計算用の一時的な変数
    /// </summary>
    internal List<Vector3> vertexList;
    internal List<int> triangleList;
    internal List<Vector3> normalList;
    private Mesh mesh;
    private MeshFilter meshFilter;
    private MeshCollider meshCollider;

    /// <summary>
    /// Defaults for a newly added component; saved inspector values replace them after
    /// construction.
    /// </summary>
    public ColliderCreation()
    {
        dotSize = 1f;
        isWallDebugEnabled = true;
        previewAllGizmos = true;
        colorWallDebug = new Color(1f, 0.5f, 0f, 1f);
        colorWallDebugOutline = new Color(0f, 0f, 0f, 1f);
        wallHeight = 10f;
        targetPointList = new List<Vector3> { new Vector3(0f, 0f, 0f) };
        pointList = new List<Vector3>();
        vertexList = new List<Vector3>();
        triangleList = new List<int>();
        normalList = new List<Vector3>();
    }

    private void OnEnable()
    {
        GetComponents();
    }

    private void GetComponents()
    {
        if (!transform.GetComponent<MeshFilter>())
        {
            transform.gameObject.AddComponent<MeshFilter>();
        }
        if (!transform.GetComponent<MeshCollider>())
        {
            transform.gameObject.AddComponent<MeshCollider>();
        }
        meshFilter = transform.GetComponent<MeshFilter>();
        meshCollider = transform.GetComponent<MeshCollider>();
    }

    private void OnValidate()
    {
        if (!Application.isPlaying)
        {
            Refresh();
        }
    }


    public void Refresh()
    {
        if (mesh == null)
        {
            mesh = new Mesh();
        }
        mesh.name = "WallCollider";

        pointList.Clear();
        vertexList.Clear();
        triangleList.Clear();
        normalList.Clear();

        // With zero or one point there is no segment, so the method returns before the mesh is
        // rebuilt and the previous wall stays in place.
        if (targetPointList.Count <= 1) return;

        //ポイントリストに最終的なポイントリストを追加
        for (int i = 0; i < targetPointList.Count; i++)
        {
            pointList.Add(targetPointList[i]);
        }

        if (autoClose)
        {
            pointList.Add(pointList[0]);
        }

        // Example with points A, B, C and autoClose off: the list becomes C, B, A, then A, B, C,
        // giving quads C-B, B-A, a zero-width A-A, A-B and B-C. With autoClose on, it becomes A,
        // C, B, A, A, B, C, A.
        pointList.Reverse();

        for (int i = 0; i < targetPointList.Count; i++)
        {
            pointList.Add(targetPointList[i]);
        }

        if (autoClose)
        {
            // pointList[0] is now the reversed list's first entry, which is again the original
            // first point, so the forward pass also closes the loop.
            pointList.Add(pointList[0]);
        }

        for (int i = 0; i < pointList.Count; i++)
        {

            //取得した情報から壁を作る
            vertexList.Add(pointList[i]);
            // Each point adds a bottom vertex and then a top vertex, so point i owns indices 2i
            // and 2i+1.
            vertexList.Add(pointList[i] + new Vector3(0f, wallHeight, 0f));

            normalList.Add(Vector3.forward);
            normalList.Add(Vector3.forward);

            if (i > 0)
            {
                // Joins the previous pair (Count-4 bottom, Count-3 top) with the current pair
                // (Count-2, Count-1) in two triangles; for example, at i=1 these are 0,1,2 and
                // 2,1,3.
                triangleList.Add(vertexList.Count - 4);
                triangleList.Add(vertexList.Count - 3);
                triangleList.Add(vertexList.Count - 2);
                triangleList.Add(vertexList.Count - 2);
                triangleList.Add(vertexList.Count - 3);
                triangleList.Add(vertexList.Count - 1);
            }
        }

        //Meshの登録

        mesh.Clear();
        mesh.vertices = vertexList.ToArray();
        mesh.normals = normalList.ToArray();
        mesh.triangles = triangleList.ToArray();

        // Replaces the forward normals assigned above with normals computed from the triangles.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();

        // Refresh can run before OnEnable has cached the components, so they are fetched, or added
        // if missing, here.
        if (!meshFilter || !meshCollider)
        {
            GetComponents();
        }
        meshFilter.sharedMesh = mesh;
        meshCollider.sharedMesh = mesh;

        return;
    }

}
