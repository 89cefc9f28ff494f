/*
 * Meshes polygons with Triangle.NET, once for rendering and once for the pathfinding terrain. Both
 * methods walk the polygon's disjoint pieces, triangulate each, and pass every corner through a
 * set's getUnique so that equal positions map to one shared object. triangulateForDisplay flattens
 * the result into a vertex list and an index list for a mesh. triangulateForTerrain links
 * vertices, segments and triangles into adjacency and adds the triangles to the caller's sets,
 * which keep growing across calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TriangleNet;
using TriangleNet.Geometry;
using TriangleNet.Meshing;

public abstract class Triangulation {
  protected Triangulation() {
  }

  public static void triangulateForDisplay(GamePolygon polygon, float z, out List<int> outIndices, out List<Vector3> outVertices) {
    Set<Triangle> triangles = new Set<Triangle>();
    Set<Vertex> viewPoints = new Set<Vertex>();

    QualityOptions options = new QualityOptions();

    foreach (CheesePolygon cheesePolygon in polygon.getSlicedPolygon().getDisjointCheesePolygons()) {

      IPolygon poly = cheesePolygon.toNetPoly();

      IMesh curMesh = poly.Triangulate(options);
      foreach (TriangleNet.Topology.Triangle t in curMesh.Triangles) {

        Vertex v2 = new Vertex(Converter.netVertexToVector(t.GetVertex(2)));
        Vertex v1 = new Vertex(Converter.netVertexToVector(t.GetVertex(1)));
        Vertex v0 = new Vertex(Converter.netVertexToVector(t.GetVertex(0)));

        v2 = viewPoints.getUnique(v2);
        v1 = viewPoints.getUnique(v1);
        v0 = viewPoints.getUnique(v0);

        triangles.add(new Triangle(v2, v1, v0));
      }
    }


    outIndices = new List<int>();
    List<Vertex> auxVertices = viewPoints.toList();
    // Each vertex is given depth z, and its position in this list is what the triangle indices
    // refer to.
    outVertices = auxVertices.ConvertAll(x => x.getVector3(z));
    // Three indices per triangle in v2, v1, v0 order, found by a linear IndexOf against the
    // deduplicated list.
    foreach (Triangle t in triangles) {
      outIndices.Add(auxVertices.IndexOf(t[0]));
      outIndices.Add(auxVertices.IndexOf(t[1]));
      outIndices.Add(auxVertices.IndexOf(t[2]));
    }
  }

  //Give to the function the set of TVertex, TEdge(either segments or half-edges) and the set of TTriangle that are up to date,
  //the function will add the triangulated polygon
  public static void triangulateForTerrain(MapPolygon polygon, Set<TerrainVertex> terrainVertices, Set<TerrainSegment> terrainSegments, Set<TerrainTriangle> terrainTriangles) {

    //initializing the netTriangle lib parameters
    QualityOptions options = new QualityOptions();
    // Triangle.NET quality limits: no triangle larger than 4,000,000 square units and no angle
    // under 34 degrees, met by inserting extra points.
    options.MaximumArea = 4000000;
    options.MinimumAngle = 34;

    foreach (CheesePolygon cheesePolygon in polygon.getSlicedPolygon().getDisjointCheesePolygons()) {

      IPolygon poly = cheesePolygon.toNetPoly();

      IMesh curMesh = poly.Triangulate(options);
      foreach (TriangleNet.Topology.Triangle netTriangle in curMesh.Triangles) {
        TerrainVertex vertex2 = new TerrainVertex(Converter.netVertexToVector(netTriangle.GetVertex(2)));
        TerrainVertex vertex1 = new TerrainVertex(Converter.netVertexToVector(netTriangle.GetVertex(1)));
        TerrainVertex vertex0 = new TerrainVertex(Converter.netVertexToVector(netTriangle.GetVertex(0)));

        // Triangles sharing a corner or side get the same objects, even across calls made with the
        // same sets.
        vertex2 = terrainVertices.getUnique(vertex2);
        vertex1 = terrainVertices.getUnique(vertex1);
        vertex0 = terrainVertices.getUnique(vertex0);

        TerrainSegment segment0 = new TerrainSegment(vertex2, vertex1);
        TerrainSegment segment1 = new TerrainSegment(vertex1, vertex0);
        TerrainSegment segment2 = new TerrainSegment(vertex0, vertex2);

        segment0 = terrainSegments.getUnique(segment0);
        segment1 = terrainSegments.getUnique(segment1);
        segment2 = terrainSegments.getUnique(segment2);

        // Each triangle carries its polygon's terrain, which PathConstraints reads by altitude.
        TerrainTriangle triangle = new TerrainTriangle(vertex2, vertex1, vertex0, polygon.getTerrain());

        // Each vertex is linked to its two sides, the triangle to all three, and each side back to
        // the triangle, so a side shared by two triangles ends up linked to both.
        vertex2.link(segment0);
        vertex2.link(segment2);
        vertex1.link(segment0);
        vertex1.link(segment1);
        vertex0.link(segment1);
        vertex0.link(segment2);

        triangle.link(segment0);
        triangle.link(segment1);
        triangle.link(segment2);

        segment0.link(triangle);
        segment1.link(triangle);
        segment2.link(triangle);

        terrainTriangles.add(triangle);
      }

    }
  }
}
