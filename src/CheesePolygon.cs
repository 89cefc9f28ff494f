/*
 * Represents one region made of an outer contour minus any number of hole contours. A point counts
 * as inside when it lies within the outer contour and within no hole. The region can be exported
 * as Clipper integer or double paths, with the outer contour first and then the holes. It can also
 * be exported as a Triangle.NET polygon that flags each hole, or as combined vertex, segment and
 * contour sets. Reshaping methods build a new instance from reshaped contours and leave this one
 * unchanged.
 */
using System.Collections.Generic;
using TriangleNet.Geometry;
using UnityEngine;

public class CheesePolygon {
    private readonly Contour contour;
    /// <summary>
    /// Kept as the list passed in, so holes added to that list later, for example through the
    /// builder, also change this polygon.
    /// </summary>
    private readonly List<Contour> holes;
    public CheesePolygon(Contour contour, List<Contour> holes) {
        this.contour = contour;
        this.holes = holes;
    }
    public CheesePolygon(Contour contour) {
        this.contour = contour;
        holes = new List<Contour>();
    }
    /// <summary>
    /// The outer test runs first, so points outside the region return early without checking any
    /// hole.
    /// </summary>
    public bool isPointInside(Vertex vertex) {
        if (!contour.isPointInside(vertex))
            return false;
        foreach (var hole in holes)
            if (hole.isPointInside(vertex))
                return false;
        return true;
    }
    public List<List<ClipperLib.IntPoint>> getPaths() {
        var paths = new List<List<ClipperLib.IntPoint>>();
        // Order matters only loosely: callers flatten these paths and rely on Clipper's even-odd
        // fill to tell outer from hole again.
        paths.Add(contour.getPath());
        foreach (var hole in holes)
            paths.Add(hole.getPath());
        return paths;
    }
    public List<List<ClipperLib.DoublePoint>> getDoublePaths() {
        var paths = new List<List<ClipperLib.DoublePoint>>();
        paths.Add(contour.getDoublePath());
        foreach (var hole in holes)
            paths.Add(hole.getDoublePath());
        return paths;
    }
    public Set<Vertex> getVertices() {
        var vertices = new Set<Vertex>(contour.getVertices());
        foreach (var hole in holes)
            vertices.addRange(hole.getVertices());
        return vertices;
    }
    public Set<Segment> getSegments() {
        var segments = new Set<Segment>(contour.getSegments());
        foreach (var hole in holes)
            segments.addRange(hole.getSegments());
        return segments;
    }
    public Set<Contour> getContours() {
        var contours = new Set<Contour>();
        contours.add(contour);
        contours.addRange(holes);
        return contours;
    }
    public Polygon toNetPoly() {
        var polygon = new Polygon();
        // The boolean marks the contour as a hole for Triangle.NET, so it is false only for the
        // outer contour.
        polygon.Add(contour.toNetContour(), false);
        foreach (var hole in holes)
            polygon.Add(hole.toNetContour(), true);
        return polygon;
    }
    public SlicedPolygon difference(List<SlicedPolygon> others) {
        return difference(0, others);
    }
    public SlicedPolygon difference(int offset, List<SlicedPolygon> others) {
        // Wraps this single region in a SlicedPolygon so the list-based Clipper subtraction can be
        // reused; offset skips that many leading entries of others.
        return new SlicedPolygon(this).difference(offset, others);
    }
    public CheesePolygon cutLongEdges() {
        var newContour = contour.cutLongEdges();
        var newHoles = new List<Contour>();
        foreach (var hole in holes)
            newHoles.Add(hole.cutLongEdges());
        return new CheesePolygon(newContour, newHoles);
    }
    public CheesePolygon updateVertex(Vertex oldVertex, Vertex newVertex) {
        var newContour = contour.updateVertex(oldVertex, newVertex);
        var newHoles = new List<Contour>();
        foreach (var hole in holes)
            newHoles.Add(hole.updateVertex(oldVertex, newVertex));
        return new CheesePolygon(newContour, newHoles);
    }
    /// <summary>
    /// Returns the distance to the nearest boundary edge, outer or hole, so a point deep inside
    /// still gets a positive value. With no holes it is simply the outer contour's distance.
    /// </summary>
    public float distanceTo(Vertex v) {
        var minDistance = float.MaxValue;
        foreach (var hole in holes) {
            var holeDistance = hole.distanceTo(v);
            if (minDistance > holeDistance)
                minDistance = holeDistance;
        }
        return Mathf.Min(minDistance, contour.distanceTo(v));
    }
}
