// Replacement for the members of the Clipper library that src calls (src/ClipperLib/PolyTree.cs
// derives from PolyNode here). The clipping itself is handed on to the Clipper2 package.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace ClipperLib {
  public struct IntPoint {
    public long X, Y;

    public IntPoint(double x, double y) {
      X = (long)Math.Round(x);
      Y = (long)Math.Round(y);
    }
  }

  public struct DoublePoint {
    public double X, Y;

    public DoublePoint(double x, double y) {
      X = x;
      Y = y;
    }
  }

  public enum PolyType { ptSubject, ptClip }

  public enum ClipType { ctIntersection, ctUnion, ctDifference }

  public enum PolyFillType { pftEvenOdd }

  /// <summary>
  /// One outline of a clipping result: its points and the outlines directly inside it.
  /// </summary>
  public class PolyNode {
    internal List<IntPoint> m_polygon = new List<IntPoint>();
    internal List<PolyNode> m_Childs = new List<PolyNode>();
  }

  public class Clipper {
    private readonly Clipper64 clipper = new Clipper64();

    public void AddPaths(List<List<IntPoint>> ppg, PolyType polyType, bool closed) {
      Paths64 paths = toPaths64(ppg);
      if (!closed)
        clipper.AddOpenSubject(paths);
      else if (polyType == PolyType.ptSubject)
        clipper.AddSubject(paths);
      else
        clipper.AddClip(paths);
    }

    /// <summary>
    /// Empties the solution, then fills it; it may be the very list that was added.
    /// </summary>
    public bool Execute(ClipType clipType, List<List<IntPoint>> solution, PolyFillType fillType) {
      Paths64 result = new Paths64();
      bool succeeded = clipper.Execute(toClipType(clipType), toFillRule(fillType), result);
      solution.Clear();
      solution.AddRange(fromPaths64(result));
      return succeeded;
    }

    /// <summary>
    /// Outer outlines become children of the tree, holes children of their outline.
    /// </summary>
    public bool Execute(ClipType clipType, PolyTree polytree, PolyFillType fillType) {
      PolyTree64 result = new PolyTree64();
      bool succeeded = clipper.Execute(toClipType(clipType), toFillRule(fillType), result);
      polytree.Clear();
      addChildren(polytree, result, polytree);
      return succeeded;
    }

    /// <summary>
    /// The union of the paths under the fill type, which settles self-intersections.
    /// </summary>
    public static List<List<IntPoint>> SimplifyPolygons(List<List<IntPoint>> polys, PolyFillType fillType) {
      return fromPaths64(Clipper2Lib.Clipper.Union(toPaths64(polys), toFillRule(fillType)));
    }

    /// <summary>
    /// Drops the vertices lying within distance of the line through their two neighbours, which
    /// includes those within distance of a neighbour.
    /// </summary>
    public static List<List<IntPoint>> CleanPolygons(List<List<IntPoint>> polys, double distance) {
      return fromPaths64(Clipper2Lib.Clipper.SimplifyPaths(toPaths64(polys), distance, true));
    }

    private static void addChildren(PolyNode node, PolyPathBase path, PolyTree tree) {
      foreach (PolyPath64 child in path) {
        PolyNode childNode = new PolyNode { m_polygon = fromPath64(child.Polygon) };
        node.m_Childs.Add(childNode);
        tree.m_AllPolys.Add(childNode);
        addChildren(childNode, child, tree);
      }
    }

    private static Clipper2Lib.ClipType toClipType(ClipType clipType) {
      switch (clipType) {
        case ClipType.ctIntersection: return Clipper2Lib.ClipType.Intersection;
        case ClipType.ctUnion: return Clipper2Lib.ClipType.Union;
        default: return Clipper2Lib.ClipType.Difference;
      }
    }

    private static FillRule toFillRule(PolyFillType fillType) {
      return FillRule.EvenOdd;
    }

    private static Paths64 toPaths64(List<List<IntPoint>> paths) {
      return new Paths64(paths.Select(path => new Path64(path.Select(p => new Point64(p.X, p.Y)))));
    }

    private static List<IntPoint> fromPath64(Path64 path) {
      return path.Select(p => new IntPoint(p.X, p.Y)).ToList();
    }

    private static List<List<IntPoint>> fromPaths64(Paths64 paths) {
      return paths.Select(fromPath64).ToList();
    }
  }
}
