/*
 * Models a closed ring of vertices in which the last vertex links back to the first. It provides
 * an even-odd point test, conversion to Clipper paths and Triangle.NET contours, and boundary
 * segments. It can also split long edges, replace vertices, measure distance to the boundary and
 * create circles. distanceTo builds its segment list lazily on first use and caches it in a field.
 * That is workable because the vertex list is not changed after construction, and reshaping
 * methods return a new Contour instead.
 */
using System.Collections.Generic;
using TriangleNet.Geometry;

public class Contour {
    private List<Vertex> vertices;
    public Contour() {
        vertices = new List<Vertex>();
    }
    public Contour(Triangle triangle) {
        vertices = new List<Vertex>();
        for (int i = 0; i < 3; i++)
            vertices.Add(triangle[i]);
    }
    public Contour(List<Vertex> list) {
        // Copies the list, so later changes by the caller, such as a ContourBuilder adding more
        // vertices, do not reach this contour.
        vertices = new List<Vertex>(list);
    }
    /// <summary>
    /// Null until distanceTo first runs constructSegments; it then holds one segment per edge,
    /// including the closing edge.
    /// </summary>
    private List<Segment> segments;
    public bool isValid() {
        // Fewer than three vertices enclose no area; SlicedPolygon drops such paths.
        return vertices.Count >= 3;
    }
    public bool isPointInside(Vertex point) {
        // Starting j at the last vertex makes the first edge tested the closing edge from last to
        // first.
        int j = vertices.Count - 1;
        bool isInside = false;
        for (int i = 0; i < vertices.Count; j = i++) {
            // Ray casting: each edge that straddles the point's y, using half-open bounds so a
            // vertex on the ray is counted once, toggles the result if its crossing lies right of
            // the point. For the square (0,0),(10,0),(10,10),(0,10) and the point (5,5), only the
            // edge at x=10 toggles, so the point is inside. The straddle test also guarantees the
            // divisor is non-zero.
            if ((vertices[i].y() <= point.y() && point.y() < vertices[j].y()) ||
                (vertices[j].y() <= point.y() && point.y() < vertices[i].y()))
                if (point.x() < (vertices[j].x() - vertices[i].x()) * (point.y() - vertices[i].y()) /
                    (vertices[j].y() - vertices[i].y()) + vertices[i].x())
                    isInside = !isInside;
        }
        return isInside;
    }
    public bool isContourInside(Contour other) {
        // Only the other contour's vertices are tested, not its edges; an empty other contour
        // counts as inside.
        foreach (var vertex in other.vertices)
            if (!isPointInside(vertex))
                return false;
        return true;
    }
    public TriangleNet.Geometry.Contour toNetContour() {
        var list = new List<TriangleNet.Geometry.Vertex>();
        for (int i = 0; i < vertices.Count; i++) {
            // Coordinates pass through the integer Clipper point, so Triangle.NET sees the same
            // rounded positions as the clipping code.
            list.Add(new TriangleNet.Geometry.Vertex(vertices[i].getIntPoint().X, vertices[i].getIntPoint().Y));
        }
        return new TriangleNet.Geometry.Contour(list);
    }
    public List<ClipperLib.IntPoint> getPath() {
        var path = new List<ClipperLib.IntPoint>();
        foreach (var vertex in vertices)
            path.Add(vertex.getIntPoint());
        return path;
    }
    public List<ClipperLib.DoublePoint> getDoublePath() {
        var path = new List<ClipperLib.DoublePoint>();
        foreach (var vertex in vertices)
            path.Add(vertex.getDoublePoint());
        return path;
    }
    public int count() {
        return vertices.Count;
    }

    public Vertex this[int index] {
        get {
            // Out-of-range indices yield null instead of throwing.
            if (index >= 0 && index < vertices.Count)
                return vertices[index];
            return null;
        }
        set {
            
        }
    }
    public Set<Vertex> getVertices() {
        return new Set<Vertex>(vertices);
    }
    public Set<Segment> getSegments() {
        var segments = new Set<Segment>();
        for (int i = 0; i < vertices.Count; i++) {
            // The modulo closes the ring; a one-vertex contour yields a single zero-length
            // segment.
            int j = (i + 1)%vertices.Count;
            segments.add(new Segment(vertices[i], vertices[j]));
        }
        return segments;
    }
    /// <summary>
    /// Keeps halving any edge longer than MAX_DISTANCE_IN_CONTOUR and restarts after each insert.
    /// With the limit of 9, an edge of length 25 becomes four edges of 6.25.
    /// </summary>
    public Contour cutLongEdges() {
        // Works on a copy so this contour keeps its original vertices.
        var vertices = new List<Vertex>(this.vertices);
        bool noInserts;
        do {
            noInserts = true;
            for (int i = 0; i < vertices.Count; i++) {
                int j = (i + 1) % vertices.Count;
                if (vertices[i].distance(vertices[j]) > Constants.MAX_DISTANCE_IN_CONTOUR) {
                    vertices.Insert(i+1, (vertices[i] + vertices[j])/2);
                    noInserts = false;
                    // Inserting shifts the later indices, so the scan restarts from the first edge
                    // until a full pass inserts nothing.
                    break;
                }
            }
        } while (!noInserts);
        return new Contour(vertices);
    }
    public Contour updateVertex(Vertex oldVertex, Vertex newVertex) {
        var newVertices = new List<Vertex>();
        foreach (var vertex in vertices) {
            // Every vertex equal to oldVertex is replaced, not just the first one.
            if (vertex.Equals(oldVertex))
                newVertices.Add(newVertex);
            else
                newVertices.Add(vertex);
        }
        return new Contour(newVertices);
    }
    public float distanceTo(Vertex v) {
        constructSegments();
        // An empty contour has no segments, so float.MaxValue comes back.
        var minDistance = float.MaxValue;
        foreach (var segment in segments) {
            var distance = segment.distanceTo(v);
            if (minDistance > distance)
                minDistance = distance;
        }
        return minDistance;
    }
    /// <summary>
    /// Places numberOfPoints vertices evenly around center, starting on the positive x axis and
    /// advancing counterclockwise. For example, 4 points of radius 1 at the origin give (1,0),
    /// (0,1), (-1,0), (0,-1). Zero points give an empty contour.
    /// </summary>
    public static Contour getCircle(int numberOfPoints, float radius, Vertex center) {
        var contourBuilder = new ContourBuilder();
        var angle = 0.0f;
        for (int i = 0; i < numberOfPoints; i++) {
            contourBuilder.addVertex(
                new Vertex(
                    center.x() + UnityEngine.Mathf.Cos(angle)*radius,
                    center.y() + UnityEngine.Mathf.Sin(angle)*radius));
            angle += 2*UnityEngine.Mathf.PI/numberOfPoints;
        }
        return contourBuilder.build();
    }
    private void constructSegments() {
        if (segments != null)
            return;
        segments = new List<Segment>();
        for (int i = 0; i < vertices.Count; i++)
            segments.Add(new Segment(vertices[i], vertices[(i+1) % vertices.Count]));
    }
    
}
