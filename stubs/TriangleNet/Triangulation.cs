// Replacement for the members of Triangle.NET that src calls. The triangulation is handed on to
// NetTopologySuite's constrained Delaunay triangulation: the triangles cover the outer contour less
// its holes, on the contours' own vertices. Triangle.NET's quality refinement is not rebuilt, so
// QualityOptions only holds its values.
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.Polygon;
using TriangleNet.Meshing;

namespace TriangleNet.Geometry {
  public class Vertex {
    public double X, Y;

    public Vertex(double x, double y) {
      X = x;
      Y = y;
    }
  }

  public class Contour {
    public readonly List<Vertex> Points;

    public Contour(IEnumerable<Vertex> points) {
      Points = new List<Vertex>(points);
    }
  }

  public interface IPolygon {
    IMesh Triangulate(QualityOptions quality);
  }

  /// <summary>
  /// One outer contour and the holes inside it.
  /// </summary>
  public class Polygon : IPolygon {
    private Contour outline;
    private readonly List<Contour> holes = new List<Contour>();

    public void Add(Contour contour, bool hole) {
      if (hole)
        holes.Add(contour);
      else
        outline = contour;
    }

    public IMesh Triangulate(QualityOptions quality) {
      GeometryFactory factory = new GeometryFactory();
      NetTopologySuite.Geometries.Polygon polygon =
        factory.CreatePolygon(ring(factory, outline), holes.Select(hole => ring(factory, hole)).ToArray());
      Mesh mesh = new Mesh();
      foreach (NetTopologySuite.Geometries.Geometry triangle in (GeometryCollection)ConstrainedDelaunayTriangulator.Triangulate(polygon)) {
        Coordinate[] corners = triangle.Coordinates;
        mesh.Triangles.Add(new Topology.Triangle(corners.Take(3).Select(c => new Vertex(c.X, c.Y)).ToArray()));
      }
      return mesh;
    }

    private static LinearRing ring(GeometryFactory factory, Contour contour) {
      List<Coordinate> coordinates = contour.Points.Select(p => new Coordinate(p.X, p.Y)).ToList();
      coordinates.Add(coordinates[0]);
      return factory.CreateLinearRing(coordinates.ToArray());
    }

    private class Mesh : IMesh {
      public ICollection<Topology.Triangle> Triangles { get; } = new List<Topology.Triangle>();
    }
  }
}

namespace TriangleNet.Meshing {
  public class QualityOptions {
    public double MaximumArea { get; set; }
    public double MinimumAngle { get; set; }
  }

  public interface IMesh {
    ICollection<Topology.Triangle> Triangles { get; }
  }
}

namespace TriangleNet.Topology {
  public class Triangle {
    private readonly Geometry.Vertex[] vertices;

    public Triangle(Geometry.Vertex[] vertices) {
      this.vertices = vertices;
    }

    public Geometry.Vertex GetVertex(int index) {
      return vertices[index];
    }
  }
}
