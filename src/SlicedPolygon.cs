/*
 * Models a region as a list of disjoint CheesePolygons, each an outer contour with holes. Union,
 * intersection and difference flatten every contour into Clipper integer paths and run Clipper
 * with even-odd fill. The result goes to the private path constructor, which simplifies and cleans
 * the paths and rebuilds the outer/hole nesting by counting containment. Point tests, distances
 * and vertex, segment and contour sets are merged over all pieces. Reshaping methods return new
 * instances built through the list constructor, which skips simplification and nesting.
 */
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;
public class SlicedPolygon {
    private readonly List<CheesePolygon> cheesePolygons;
    /// <summary>
    /// An empty region, held as one CheesePolygon with an empty contour whose point test is always
    /// false.
    /// </summary>
    public SlicedPolygon() : this(new Contour()) {
        
    }
    public SlicedPolygon(Triangle triangle) : this(new Contour(triangle)) {
        
    }
    public SlicedPolygon(Contour contour) : this(new CheesePolygon(contour)) {
        
    }
    public SlicedPolygon(CheesePolygon cheesePolygon) {
        cheesePolygons = new List<CheesePolygon>();
        cheesePolygons.Add(cheesePolygon);
    }
    public SlicedPolygon(List<CheesePolygon> cheesePolygons) {
        this.cheesePolygons = new List<CheesePolygon>(cheesePolygons);
    }
    /// <summary>
    /// The triangles are first merged into one set of paths by repeated union.
    /// </summary>
    public SlicedPolygon(List<Triangle> triangles) : this(getPathsFromTriangles(triangles)) {
        
    }
    private SlicedPolygon(List<List<IntPoint>> paths) {
        // SimplifyPolygons resolves self-intersections under even-odd fill; CleanPolygons then
        // removes vertices closer than 1.415 units to their neighbours and near-collinear ones.
        paths = Clipper.CleanPolygons(Clipper.SimplifyPolygons(paths, PolyFillType.pftEvenOdd), 1.415);
        var contours = new List<Contour>();
        var builders = new List<CheesePolygonBuilder>();
        var isInTree = new List<bool>();
        var insideList = new List<List<int>>();
        foreach (var path in paths) {
            var contour = new ContourBuilder(path).build();
            // Paths left with fewer than three vertices are skipped, so the four parallel lists
            // share indices only over valid contours.
            if (contour.isValid()) {
                contours.Add(contour);
                builders.Add(new CheesePolygonBuilder(contour));
                isInTree.Add(true);
                insideList.Add(new List<int>());
            }
        }
        // After this pass, insideList[k] lists every contour that contains contour k, judged by
        // k's vertices alone.
        for (int i = 0; i < contours.Count; i++) {
            for (int j = i + 1; j < contours.Count; j++) {
                if (contours[i].isContourInside(contours[j])) {
                    insideList[j].Add(i);
                }
                else if (contours[j].isContourInside(contours[i])) {
                    insideList[i].Add(j);
                }
                
            }
        }
        for (int i = 0; i < contours.Count; i++) {
            // Nesting depth decides the role. A contour inside an odd number of others is a hole,
            // while an even depth means an outer boundary, including an island sitting inside a
            // hole.
            if (insideList[i].Count % 2 == 1) {
                isInTree[i] = false;
                int lastIndex = 0;
                foreach (var index in insideList[i]) {
                    // The direct parent is the container whose own depth is one less. For example,
                    // a hole D inside island C inside hole B inside outer A has depth 3, and C
                    // with depth 2 is its parent.
                    if (insideList[index].Count == insideList[i].Count - 1) {
                        lastIndex = index;
                    }
                }
                // If no container matches, lastIndex stays 0 and the hole goes to the first
                // contour.
                builders[lastIndex].addHole(contours[i]);
            }
        }
        // Only even-depth contours become polygons; holes were already attached to their parents
        // above.
        cheesePolygons = new List<CheesePolygon>();
        for (int i = 0; i < contours.Count; i++) {
            if (isInTree[i])
                cheesePolygons.Add(builders[i].build());
        }
    }
    //SELECTORS
    public bool isPointInside(Vertex vertex) {
        foreach (var polygon in cheesePolygons) {
            if (polygon.isPointInside(vertex))
                return true;
        }
        return false;
    }
    public List<CheesePolygon> getDisjointCheesePolygons() {
        return new List<CheesePolygon>(cheesePolygons);
    }
    //PRIVATE METHODS
    private List<List<IntPoint>> getPaths() {
        var paths = new List<List<IntPoint>>();
        foreach (var cheesePolygon in cheesePolygons) {
            paths.AddRange(cheesePolygon.getPaths());
        }

        return paths;
    }
    private List<List<DoublePoint>> getDoublePaths() {
        var paths = new List<List<DoublePoint>>();
        foreach (var cheesePolygon in cheesePolygons) {
            paths.AddRange(cheesePolygon.getDoublePaths());
        }

        return paths;
    }
    /// <summary>
    /// Pieces are wrapped directly, so the added vertices survive without cleaning.
    /// </summary>
    public SlicedPolygon cutLongEdges() {
        var cheesePolygons = new List<CheesePolygon>();
        foreach (var cheesePolygon in this.cheesePolygons)
            cheesePolygons.Add(cheesePolygon.cutLongEdges());
        return new SlicedPolygon(cheesePolygons);
    }
    public SlicedPolygon updateVertex(Vertex oldVertex, Vertex newVertex) {
        var cheesePolygons = new List<CheesePolygon>();
        foreach (var cheesePolygon in this.cheesePolygons)
            cheesePolygons.Add(cheesePolygon.updateVertex(oldVertex, newVertex));
        return new SlicedPolygon(cheesePolygons);
    }
    public Set<Vertex> getVertices() {
        var vertices = new Set<Vertex>();
        foreach(var polygon in cheesePolygons)
            vertices.addRange(polygon.getVertices());
        return vertices;
    }
    public Set<Segment> getSegments() {
        var segments = new Set<Segment>();
        foreach (var polygon in cheesePolygons)
            segments.addRange(polygon.getSegments());
        return segments;
    }
    public Set<Contour> getContours() {
        var contours = new Set<Contour>();
        foreach (var polygon in cheesePolygons)
            contours.addRange(polygon.getContours());
        return contours;
    }
    /// <summary>
    /// Compares every ordered pair of segments, so each pair is checked twice. Pairs that share an
    /// endpoint are ignored, which keeps adjacent edges from counting as crossings.
    /// </summary>
    public bool isSelfIntersecting() {
        var segments = getSegments();
        foreach (var segment in segments) {
            foreach (var otherSegment in segments) {
                if (segment != otherSegment && segment.intersect(otherSegment) &&
                    segment.vertexShared(otherSegment) == null)
                    return true;
            }
        }
        return false;
    }
    //EXECUTORS
    public SlicedPolygon union(Contour other) {
        return union(new SlicedPolygon(other));
    }
    public SlicedPolygon union(SlicedPolygon other) {
        var output = new List<List<IntPoint>>();
        var clipper = new Clipper();
        clipper.AddPaths(getPaths(), PolyType.ptSubject, true);
        clipper.AddPaths(other.getPaths(), PolyType.ptClip, true);
        clipper.Execute(ClipType.ctUnion, output, PolyFillType.pftEvenOdd);
        return new SlicedPolygon(output);
    }
    /// <summary>
    /// Unions one polygon at a time, feeding each result into the next Clipper run; an empty list
    /// only re-normalises this region.
    /// </summary>
    public SlicedPolygon union(List<SlicedPolygon> others) {
        var union = getPaths();
        for (int i = 0; i < others.Count; i++) {
            var unionWithOne = new List<List<IntPoint>>();
            var clipper = new Clipper();
            clipper.AddPaths(union, PolyType.ptSubject, true);
            clipper.AddPaths(others[i].getPaths(), PolyType.ptClip, true);
            clipper.Execute(ClipType.ctUnion, unionWithOne, PolyFillType.pftEvenOdd);
            union = unionWithOne;
        }
        return new SlicedPolygon(union);
    }
    public SlicedPolygon intersection(SlicedPolygon other) {
        var output = new List<List<IntPoint>>();
        var clipper = new Clipper();
        clipper.AddPaths(getPaths(), PolyType.ptSubject, true);
        clipper.AddPaths(other.getPaths(), PolyType.ptClip, true);
        clipper.Execute(ClipType.ctIntersection, output, PolyFillType.pftEvenOdd);
        return new SlicedPolygon(output);
    }
    public SlicedPolygon difference(SlicedPolygon other) {
        var output = new List<List<IntPoint>>();
        var clipper = new Clipper();
        clipper.AddPaths(getPaths(), PolyType.ptSubject, true);
        clipper.AddPaths(other.getPaths(), PolyType.ptClip, true);
        clipper.Execute(ClipType.ctDifference, output, PolyFillType.pftEvenOdd);
        return new SlicedPolygon(output);
    }
    public SlicedPolygon difference(List<SlicedPolygon> others) {
        return difference(0, others);
    }
    /// <summary>
    /// Entries of others before offset are skipped; offset 2 with five others subtracts others[2]
    /// to others[4] in turn.
    /// </summary>
    public SlicedPolygon difference(int offset, List<SlicedPolygon> others) {
        var difference = getPaths();
        for (int i = offset; i < others.Count; i++) {
            var differenceFromOne = new List<List<IntPoint>>();
            var clipper = new Clipper();
            clipper.AddPaths(difference, PolyType.ptSubject, true);
            clipper.AddPaths(others[i].getPaths(), PolyType.ptClip, true);
            clipper.Execute(ClipType.ctDifference, differenceFromOne, PolyFillType.pftEvenOdd);
            difference = differenceFromOne;
        }
        return new SlicedPolygon(difference);
    }

    /// <summary>
    /// Returns the smallest boundary distance over all pieces, or float.MaxValue when there are
    /// none.
    /// </summary>
    public float distanceTo(Vertex v) {
        var minDistance = float.MaxValue;
        foreach (var polygon in cheesePolygons) {
            var polygonDistance = polygon.distanceTo(v);
            if (minDistance > polygonDistance)
                minDistance = polygonDistance;
        }
        return minDistance;
    }
    private static List<List<IntPoint>> getPathsFromTriangles(List<Triangle> triangles) {
        // Starts empty and unions each triangle in, writing the solution back into the same list
        // that becomes the next subject.
        var paths = new List<List<IntPoint>>();
        foreach (var triangle in triangles) {
            var clipper = new Clipper();
            clipper.AddPaths(paths, PolyType.ptSubject, true);
            clipper.AddPaths(new SlicedPolygon(triangle.getContour()).getPaths(), PolyType.ptClip, true);
            clipper.Execute(ClipType.ctUnion, paths, PolyFillType.pftEvenOdd);
        }
        return paths;
    }
    /// <summary>
    /// Unions the paths with even-odd fill into a PolyTree, which records outer and hole nesting as
    /// a tree.
    /// </summary>
    private static PolyTree getPolyTreeFromPaths(List<List<IntPoint>> paths) {
        var clipper = new Clipper();
        var polyTree = new PolyTree();
        clipper.AddPaths(paths, PolyType.ptSubject, true);
        clipper.Execute(ClipType.ctUnion, polyTree, PolyFillType.pftEvenOdd);
        return polyTree;
    }
}
