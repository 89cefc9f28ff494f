/*
 * Checks game logic against the Game scene, which the GameScene fixture loads once for the whole
 * class. The tests load modules and classes from JSON files, parse an SVG map into terrain
 * polygons, read altitudes across terrain borders, and find paths over triangulated terrain. The
 * map parse briefly changes the working directory, so it must restore the root for the tests that
 * follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's Game scene, loaded once in this process from the repository root: the game keeps
/// its map and terrains in static state.
/// </summary>
public class GameScene {
  /// <summary>
  /// The working directory is set to the root before the scene loads, and one frame is run before
  /// any test uses the scene.
  /// </summary>
  public GameScene() {
    Environment.CurrentDirectory = Program.root;
    Player.loadScene("Game");
    Player.frame(null, false);
  }
}

public class GameSceneTests : IClassFixture<GameScene> {
  /// <summary>
  /// Each call writes a new temporary file and returns its path, because the loaders take file
  /// paths rather than text.
  /// </summary>
  private static string file(string text) {
    string path = System.IO.Path.GetTempFileName();
    File.WriteAllText(path, text);
    return path;
  }

  [Fact]
  public void GameDataLoadsFromJsonFiles() {
    HullModule[] hulls = HullModule.loadModules(new[] {file("{\"id\": 1, \"name\": \"Hull\"}"), file("{\"id\": 2, \"name\": \"Armoured hull\"}")});
    EngineModule[] engines = EngineModule.loadModules(new[] {file("{\"id\": 3, \"name\": \"Diesel\"}")});
    Class[] classes = Class.loadClasses(new[] {file("{\"id\": 1, \"name\": \"Destroyer\", \"sprite\": 1}")}, ClassType.Ship);

    Assert.Equal(2, hulls.Length);
    Assert.All(hulls, Assert.NotNull);
    Assert.NotNull(Assert.Single(engines));
    // Sprite 1 is the first sprite the scene loaded.
    Assert.Equal("player", Assert.Single(classes).getSprite().name);
    // A hull entry with no id makes loading throw.
    Assert.ThrowsAny<Exception>(() => HullModule.loadModules(new[] {file("{\"name\": \"Hull\"}")}));
  }

  [Fact]
  public void ParseMapReadsLinesCurvesAndUnknownFills() {
    // parseMap reads Assets/Resources/Maps/map2.svg relative to the working directory, so the test
    // builds that tree in a fresh temporary folder.
    string folder = Directory.CreateTempSubdirectory().FullName;
    Directory.CreateDirectory(System.IO.Path.Combine(folder, "Assets/Resources/Maps"));
    File.WriteAllText(System.IO.Path.Combine(folder, "Assets/Resources/Maps/map2.svg"),
      "<svg><g>" +
      "<path d=\"m 10,10 5,0 L 40 10 c 1,1 2,2 0,20 l -15,0 -15,0 z\" style=\"fill:#123456\" />" +
      "<path d=\"m 0,0 1,0 0,1 z\" style=\"stroke:none;fill:#35a481\" />" +
      "</g></svg>");
    List<MapPolygon> polygons;
    try {
      Environment.CurrentDirectory = folder;
      polygons = ((GameController)new GameObject().AddComponent(typeof(GameController))).parseMap();
    } finally {
      // Restoring the root in finally keeps the fixture's scene and later tests reading from the
      // repository even if parsing throws.
      Environment.CurrentDirectory = Program.root;
    }

    // Pairs are relative and y flips; L is absolute; of a curve's pairs only every third counts,
    // until the next command.
    Set<Vertex> vertices = polygons[0].getSlicedPolygon().getVertices();
    // Traced: m 10,10 gives (10,-10), and the relative 5,0 gives (15,-10). L 40 10 gives (40,-10),
    // the curve's third pair 0,20 gives (40,-30), and the two -15,0 steps give (25,-30) and
    // (10,-30).
    Assert.Equal(6, vertices.count());
    Assert.All(new[] {new Vertex(10, -10), new Vertex(15, -10), new Vertex(40, -10), new Vertex(40, -30), new Vertex(25, -30), new Vertex(10, -30)},
               v => Assert.True(vertices.contains(v)));
    // An unknown fill falls back to the lowest terrain.
    Assert.Same(GameController.getTerrains()[0], polygons[0].getTerrain());
    // The second path's fill selects the fourth terrain.
    Assert.Same(GameController.getTerrains()[3], polygons[1].getTerrain());
  }

  [Fact]
  public void AltitudeSlopesTowardTheNextLevel() {
    Assert.Equal(200, GameController.altitudeAt(new Vertex(770, -360)));
    Assert.Equal(-100, GameController.altitudeAt(new Vertex(100, -100)));
    // 40 units from the beach, squared 1600 of the 10000 slope: 16% sea.
    Assert.Equal(-16, GameController.altitudeAt(new Vertex(600, -360)), 1);
    // On the beach, 50 units from the land.
    Assert.Equal(75, GameController.altitudeAt(new Vertex(650, -360)), 1);
    // A point at positive y, above the flipped map, reads -10000.
    Assert.Equal(-10000, GameController.altitudeAt(new Vertex(500, 50)));
  }

  [Fact]
  public void PathFindingRefusesLandTriangles() {
    DTerrain sea = new DTerrain(-100, "#3b498b", null), land = new DTerrain(100, "#2db78b", null);
    Set<TerrainVertex> vertices = new Set<TerrainVertex>();
    Set<TerrainSegment> segments = new Set<TerrainSegment>();
    Set<TerrainTriangle> triangles = new Set<TerrainTriangle>();
    // All three squares are triangulated into the same shared sets, so vertices on common edges
    // merge and the land square sits between the two sea squares.
    new MapPolygon(GeometryTests.square(0, 0, 10), sea).triangulate(vertices, segments, triangles);
    new MapPolygon(GeometryTests.square(10, 0, 10), land).triangulate(vertices, segments, triangles);
    new MapPolygon(GeometryTests.square(20, 0, 10), sea).triangulate(vertices, segments, triangles);
    Vertex start = new Vertex(5, 5), end = new Vertex(25, 5);

    // With the first constraints the land square blocks every route, giving an empty path. The
    // second allows crossing it, so the path runs from start to end.
    Assert.Empty(PathFinding.findPath(start, end, triangles, new PathConstraints(false, true, false)).toList());
    List<Vertex> flight = PathFinding.findPath(start, end, triangles, new PathConstraints(true, false, false)).toList();
    Assert.Equal(start, flight.First());
    Assert.Equal(end, flight.Last());
  }
}
