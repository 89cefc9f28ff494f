/*
 * Exercises the geometry layer: contours built from vertex lists, SlicedPolygon boolean operations
 * and their rebuilt holes and islands, edge cutting, and self-intersection. It also covers display
 * and terrain triangulation, circles, edge rules for points inside a contour, squared distances,
 * and Set.getUnique merging. Each shape comes from the square helper, which lists the corners
 * counter-clockwise with y up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GeometryTests {
  /// <summary>
  /// Internal so that the game scene tests can build their terrain squares with it.
  /// </summary>
  internal static Contour square(float x, float y, float size) {
    ContourBuilder builder = new ContourBuilder();
    builder.addVertex(new Vertex(x, y));
    builder.addVertex(new Vertex(x + size, y));
    builder.addVertex(new Vertex(x + size, y + size));
    builder.addVertex(new Vertex(x, y + size));
    return builder.build();
  }

  private static SlicedPolygon polygon(float x, float y, float size) {
    return new SlicedPolygon(square(x, y, size));
  }

  private static bool inside(SlicedPolygon polygon, float x, float y) {
    return polygon.isPointInside(new Vertex(x, y));
  }

  /// <summary>
  /// Half the absolute cross product of two edges, e.g. (0,0), (2,0), (0,2) gives 4/2 = 2.
  /// </summary>
  private static float area(Vector2 a, Vector2 b, Vector2 c) {
    return System.Math.Abs(Segment.cross(b - a, c - a)) / 2;
  }

  [Fact]
  public void BooleanOperationsCombineTheShapes() {
    // The squares overlap only on 5..10 on both axes, so (7,7) lies in both squares, (1,1) only in
    // a and (14,14) only in b.
    SlicedPolygon a = polygon(0, 0, 10), b = polygon(5, 5, 10);

    SlicedPolygon union = a.union(b);
    Assert.Single(union.getDisjointCheesePolygons());
    Assert.True(inside(union, 1, 1) && inside(union, 14, 14) && inside(union, 7, 7));
    Assert.False(inside(union, 14, 1));

    SlicedPolygon intersection = a.intersection(b);
    Assert.True(inside(intersection, 7, 7));
    Assert.False(inside(intersection, 1, 1) || inside(intersection, 14, 14));

    // The offset skips the shapes before it: a less b, not a less itself.
    SlicedPolygon difference = a.difference(1, new List<SlicedPolygon> {a, b});
    Assert.True(inside(difference, 1, 1));
    Assert.False(inside(difference, 7, 7) || inside(difference, 14, 14));
    // With no offset, a is also subtracted from itself, leaving no polygon.
    Assert.Empty(a.difference(new List<SlicedPolygon> {a, b}).getDisjointCheesePolygons());
  }

  [Fact]
  public void ClipperPathsRebuildHolesAndIslands() {
    // A 30-square less the 10..20 hole, plus a 13..17 island inside that hole.
    SlicedPolygon shape = polygon(0, 0, 30).difference(polygon(10, 10, 10)).union(square(13, 13, 4));

    // The outer square with its hole, and the island inside the hole.
    Assert.Equal(2, shape.getDisjointCheesePolygons().Count);
    // Outer boundary, hole and island.
    Assert.Equal(3, shape.getContours().count());
    Assert.True(inside(shape, 5, 5) && inside(shape, 15, 15));
    // (11,11) is in the hole but outside the island.
    Assert.False(inside(shape, 11, 11));
  }

  [Fact]
  public void CutLongEdgesHalvesEveryEdgeAboveTheLimit() {
    SlicedPolygon cut = polygon(0, 0, 30).cutLongEdges();

    // 30 -> 15 -> 7.5: each side becomes four edges.
    Assert.Equal(16, cut.getVertices().count());
    // Every resulting segment measures 7.5 to three decimals.
    Assert.All(cut.getSegments(), s => Assert.Equal(7.5f, s.getFirstPoint().distance(s.getSecondPoint()), 3));
  }

  [Fact]
  public void SelfIntersectionIsFoundOnlyWhereEdgesCross() {
    // The vertex order makes the edges (0,0)-(10,10) and (10,0)-(0,10) cross at (5,5).
    ContourBuilder bowTie = new ContourBuilder();
    bowTie.addVertex(new Vertex(0, 0));
    bowTie.addVertex(new Vertex(10, 10));
    bowTie.addVertex(new Vertex(10, 0));
    bowTie.addVertex(new Vertex(0, 10));

    Assert.True(new SlicedPolygon(bowTie.build()).isSelfIntersecting());
    Assert.False(polygon(0, 0, 10).isSelfIntersecting());
  }

  [Fact]
  public void TriangulationsCoverThePolygonLessItsHole() {
    DTerrain sea = new DTerrain(-100, "#3b498b", null);
    MapPolygon ring = new MapPolygon(polygon(0, 0, 30).difference(polygon(10, 10, 10)), sea);

    List<int> indices;
    List<Vector3> vertices;
    // The indices come in threes into vertices, so summing each triple's area gives the covered
    // area: 900 less the 100 hole is 800.
    Triangulation.triangulateForDisplay(ring, 0, out indices, out vertices);
    float displayArea = 0;
    for (int i = 0; i < indices.Count; i += 3)
      displayArea += area(vertices[indices[i]], vertices[indices[i + 1]], vertices[indices[i + 2]]);
    Assert.Equal(800, displayArea, 2);

    Set<TerrainTriangle> triangles = new Set<TerrainTriangle>();
    ring.triangulate(new Set<TerrainVertex>(), new Set<TerrainSegment>(), triangles);
    Assert.Equal(800, triangles.Sum(t => area(t[0].getVector(), t[1].getVector(), t[2].getVector())), 2);
    // No terrain triangle covers the centre of the hole.
    Assert.DoesNotContain(triangles, t => t.isPointInside(new Vertex(15, 15)));
    Assert.All(triangles, t => Assert.Same(sea, t.getTerrain()));
  }

  [Fact]
  public void CircleAndVertexUpdateBuildNewContours() {
    // Four points of radius 2 around (10,10), starting on +x and turning counter-clockwise:
    // (12,10), (10,12), (8,10), (10,8).
    Contour circle = Contour.getCircle(4, 2, new Vertex(10, 10));
    Assert.Equal(12, circle[0].x(), 4);
    Assert.Equal(12, circle[1].y(), 4);
    Assert.Equal(8, circle[2].x(), 4);
    Assert.Equal(8, circle[3].y(), 4);

    Contour square = GeometryTests.square(0, 0, 10);
    // updateVertex returns a new contour with the matching vertex replaced and leaves the original
    // as it was.
    Contour moved = square.updateVertex(new Vertex(10, 10), new Vertex(20, 20));
    Assert.Equal(new Vertex(20, 20), moved[2]);
    Assert.Equal(new Vertex(10, 10), square[2]);
  }

  [Fact]
  public void PointOnAnEdgeIsInsideOnlyOnTheLowAndLeftEdges() {
    Contour contour = square(0, 0, 10);

    // Points on the y=0 and x=0 edges count as inside, while those on the y=10 and x=10 edges do
    // not.
    Assert.True(contour.isPointInside(new Vertex(5, 0)));
    Assert.True(contour.isPointInside(new Vertex(0, 5)));
    Assert.False(contour.isPointInside(new Vertex(5, 10)));
    Assert.False(contour.isPointInside(new Vertex(10, 5)));
  }

  [Fact]
  public void DistancesAreSquared() {
    Segment segment = new Segment(new Vertex(0, 0), new Vertex(2, 0));

    // The closest point on (0,0)-(2,0) to (3,1) is the end (2,0), giving 1² + 1² = 2.
    Assert.Equal(2, segment.distanceTo(new Vertex(3, 1)), 4);
    Assert.Equal(new Vertex(2, 0), segment.closestPointTo(new Vertex(3, 1)));
    Assert.Equal(1, segment.distanceTo(new Segment(new Vertex(0, 1), new Vertex(2, 1))), 4);
    Assert.True(segment.intersect(new Segment(new Vertex(1, -1), new Vertex(1, 1))));
    Assert.False(segment.intersect(new Segment(new Vertex(3, -1), new Vertex(3, 1))));
    // The nearest edge is x=0, 3 away, giving 9.
    Assert.Equal(9, polygon(0, 0, 10).distanceTo(new Vertex(-3, 5)), 4);
  }

  [Fact]
  public void GetUniqueMergesEqualVertices() {
    Set<Vertex> vertices = new Set<Vertex>();
    Vertex first = vertices.getUnique(new Vertex(1, 2));
    // An equal vertex returns the instance already stored, and an unequal one is added, so the
    // count is 2.
    Assert.Same(first, vertices.getUnique(new Vertex(1, 2)));
    Assert.NotSame(first, vertices.getUnique(new Vertex(2, 1)));
    Assert.Equal(2, vertices.count());

    // Terrain vertices closer than one unit are the same point.
    Set<TerrainVertex> terrainVertices = new Set<TerrainVertex>();
    TerrainVertex terrainVertex = terrainVertices.getUnique(new TerrainVertex(10.2, 5));
    // The two points differ by 0.2 and 0.3, under one unit, so the stored one is returned.
    Assert.Same(terrainVertex, terrainVertices.getUnique(new TerrainVertex(10.4, 5.3)));
  }
}
