/*
 * Represents a polygon tied to a DTerrain. Once the base mesh exists, its renderer takes the
 * terrain's material, and triangulate fills caller-supplied sets of terrain vertices, segments and
 * triangles.
 */
using UnityEngine;

public class MapPolygon : GamePolygon {
    private readonly DTerrain terrain;

    public MapPolygon(SlicedPolygon slicedPolygon, DTerrain terrain) : base(slicedPolygon) {
        this.terrain = terrain;
    }
    public MapPolygon(Contour contour, DTerrain terrain) : this (new SlicedPolygon(contour), terrain) {
    }
    public override void addToGame() {
        base.addToGame();
        // Must follow base.addToGame, which creates the renderer.
        renderer.material = terrain.getMaterial();
    }

    public DTerrain getTerrain() {
        return terrain;
    }

    public void triangulate(Set<TerrainVertex> terrainVertices, Set<TerrainSegment> terrainSegments,
        Set<TerrainTriangle> terrainTriangles) {
        Triangulation.triangulateForTerrain(this, terrainVertices, terrainSegments, terrainTriangles);
    }
}
