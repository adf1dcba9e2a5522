// Stand-in for the Ferr2D terrain asset: Ferr2D_Path holds a terrain's path points and
// Ferr2DT_PathTerrain edits the Ferr2D_Path on its own object. There is no renderer or mesh here, so
// RecreatePath rebuilds nothing visible.
using System.Collections.Generic;
using UnityEngine;

public class Ferr2D_Path : MonoBehaviour
{
    public List<Vector2> pathVerts = new List<Vector2>();
}

public class Ferr2DT_PathTerrain : MonoBehaviour
{
    Ferr2D_Path Path { get { return GetComponent<Ferr2D_Path>(); } }

    public void ClearPoints() { Path.pathVerts.Clear(); }

    /// <summary>Adds a point at the end of the path, in local coordinates.</summary>
    public void AddAutoPoint(Vector2 point) { Path.pathVerts.Add(point); }

    public void RecreatePath(bool fullBuild) { }
}
