/*
 * Accumulates vertices in order, optionally seeded from a Clipper integer path, and build() hands
 * them to a Contour, which copies them.
 */
using System.Collections.Generic;

public class ContourBuilder {
    private List<Vertex> vertices = new List<Vertex>();

    public ContourBuilder() {
    }

    public ContourBuilder(List<ClipperLib.IntPoint> path) {
        vertices = new List<Vertex>();
        for (int i = 0; i < path.Count; i++)
            vertices.Add(new Vertex(path[i]));
    }

    public void addVertex(Vertex v) {
        vertices.Add(v);
    }

    public int count() {
        return vertices.Count;
    }

    public Vertex pointAt(int i) {
        // Unlike the Contour indexer, an out-of-range index throws here.
        return vertices[i];
    }

    public Contour build() {
        return new Contour(vertices);
    }

    
}
