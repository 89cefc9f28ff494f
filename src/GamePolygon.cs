/*
 * Draws a SlicedPolygon as a Unity mesh. addToGame triangulates the polygon at depth z, derives
 * UVs from world coordinates and installs the mesh on the filter. update swaps in a new polygon
 * and, when it is already shown, destroys and rebuilds the GameObject so the display matches.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GamePolygon : GameMesh {
    protected SlicedPolygon slicedPolygon;

    public GamePolygon(SlicedPolygon slicedPolygon) {
        this.slicedPolygon = slicedPolygon;
    }
    
    public GamePolygon(CheesePolygon cheesePolygon) : this(new SlicedPolygon(cheesePolygon)) {
        
    }
    public GamePolygon(Contour contour) : this(new CheesePolygon(contour)) {
        
    }
    
    public void update(SlicedPolygon slicedPolygon) {
        this.slicedPolygon = slicedPolygon;
        if (isAddedToGame) {
            // A new GameObject is created on every update; the old one is destroyed first so only
            // one remains.
            Object.Destroy(gameObject);
            addToGame();
        }
    }

    public void update(Contour contour) {
        update(new SlicedPolygon(contour));
    }

    public override void addToGame() {
        base.addToGame();
        List<int> indices;
        List<Vector3> vertices;
        Triangulation.triangulateForDisplay(this, z, out indices, out vertices);
        var uv = new Vector2[vertices.Count];
        for (int i = 0; i < uv.Length; i++)
            uv[i] = new Vector2(vertices[i].x / 1000, vertices[i].y / 1000);
        var mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = indices.ToArray();
        mesh.uv = uv;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        filter.mesh = mesh;
    }
    public SlicedPolygon getSlicedPolygon() {
        return slicedPolygon;
    }
    public bool isPointInside(Vertex point) {
        return slicedPolygon.isPointInside(point);
    }
    
}
