/*
 * Plans a route between two points across the terrain triangles in three stages. findPath resets
 * each triangle's search fields, runs a best-first search ordered by each triangle's distance to
 * the end point, and records a previous link for each reached triangle. findBasicPath walks those
 * links back from the end triangle, placing one point on each shared edge or corner and collecting
 * the edges it crossed. removeZigZags then drops interior points whose shortcut still crosses
 * every skipped edge. An empty Path means no start triangle, no end triangle or no route.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

//Class that provides Path-Finding methods.
public abstract class PathFinding {
  protected PathFinding() {
  }

  //Finds a path through the triangles between start and end
  public static Path findPath(Vertex startVertex, Vertex endVertex, Set<TerrainTriangle> terrainTriangles, PathConstraints constraints) {
    Segment straightLine = new Segment(startVertex, endVertex);

    Path finalPath = new Path();

    Debug.Log(terrainTriangles.toList().Count);

    //Declare MAX for every triangle
    TerrainTriangle startTriangle = null;
    TerrainTriangle endTriangle = null;
    // Every triangle's search fields are reset first, since they persist on the shared triangle
    // objects between calls; a point inside several triangles keeps the last one found.
    foreach(TerrainTriangle triangle in terrainTriangles){
      triangle.previous = null;
      triangle.weight = double.MaxValue;
      triangle.processed = false;
      if(triangle.isPointInside(startVertex)) {
        startTriangle = triangle;
      }
      if (triangle.isPointInside(endVertex)) {
        endTriangle = triangle;
      }
    }

    if (startTriangle == null) {
      Debug.LogWarning("Start point not in a triangle");
      return finalPath;
    }
    if (endTriangle == null) {
      Debug.LogWarning("End point not in a triangle");
      return finalPath;
    }

    //set up the triangle weights
    //find the best weight the weight with a Dijkstra-ish way

    LinkedList<TerrainTriangle> candidates = new LinkedList<TerrainTriangle>();
    // Candidates stay sorted by ascending weight, so the front is always the triangle closest to
    // the end point.
    candidates.AddFirst(startTriangle);

    bool found = false;
    while (candidates.Count != 0 && !found) {
      TerrainTriangle currentTriangle = candidates.First.Value;
      candidates.RemoveFirst();
      if (currentTriangle.processed) {continue;}
      // Processed triangles are never entered again, so the start triangle keeps a null previous
      // link, which ends the walk in findBasicPath.
      currentTriangle.processed = true;

      if (currentTriangle == endTriangle)
        found = true;
      else {
        List<TerrainTriangle> neighborgs = currentTriangle.getNeighborgs();
        for (int i = 0; i < neighborgs.Count; ++i) {
          TerrainTriangle neighborg = neighborgs[i];
          if (!neighborg.processed && constraints.canGoThrough(neighborg)) {
            // The weight depends only on the neighbour, not on the route to it, so it improves on
            // double.MaxValue just once and the first triangle to reach it becomes its previous.
            double weight = getTriangleWeight(straightLine, neighborg);
            if (neighborg.weight > weight) {
              neighborg.weight = weight;
              neighborg.previous = currentTriangle;

              if (candidates.Count > 0) {
                bool added = false;
                LinkedListNode<TerrainTriangle> node = candidates.First;
                // Inserts before the first strictly heavier entry, so ties go behind: weights
                // 2,5,9 plus a new 5 give 2,5,5,9.
                do {
                  if (node.Value.weight > weight) {
                    candidates.AddBefore(node, neighborg);
                    added = true;
                  }
                  node = node.Next;
                } while (node != null && !added);
                if (!added)
                  candidates.AddLast(neighborg);
              } else {
                candidates.AddFirst(neighborg);
              }
            }
          }
        }
      }
    }

    if (!found) {
      Debug.LogWarning("Path Not found");
      return finalPath;
    }

    List<Segment> sharedEdges;
    finalPath = findBasicPath(startVertex, endVertex, startTriangle, endTriangle, out sharedEdges);
    // Start and end in one triangle give just the two endpoints, which need no smoothing.
    if (finalPath.toList().Count <= 2)
      return finalPath;

    return removeZigZags(finalPath, sharedEdges);

  }

  //returns the distance from the triangle to the end of the straight line
  private static double getTriangleWeight(Segment straightLine, TerrainTriangle t) {
    return t.minDistanceTo(straightLine.getSecondPoint());
  }

  /* This method walks back from endTriangle through the previous triangles and picks a point on each
   * shared edge (or the shared vertex). Then it returns them as a Path.
   */
  private static Path findBasicPath(Vertex start, Vertex end, TerrainTriangle startTriangle, TerrainTriangle endTriangle, out List<Segment> sharedEdges) {
    Segment straightLine = new Segment(start, end);
    Path finalPath = new Path();
    sharedEdges = new List<Segment>();

    // Points are prepended while walking back, so the result runs from start to end, while
    // sharedEdges is filled end first.
    TerrainTriangle currentTriangle = endTriangle;
    finalPath.addFirst(end);
    Vertex lastSharedPoint = end;

    do {
      TerrainTriangle previousTriangle = currentTriangle.previous;
      if (previousTriangle != null) {
        Segment sharedEdge = previousTriangle.edgeShared(currentTriangle);
        Vertex s;
        if (sharedEdge == null) {
          // Triangles touching only at a corner share that point alone, held as a zero-length edge
          // so sharedEdges keeps one edge per interior point.
          previousTriangle.vertexShared(currentTriangle, out s);
          sharedEdges.Add(new Segment(s, s));
        } else {
          // An edge crossed by the straight line takes the point nearest that line, keeping the
          // path straight; otherwise the point nearest the previously placed point limits the
          // detour.
          Vertex potentialSharedPoint = sharedEdge.closestPointTo(straightLine);
          if (sharedEdge.intersect(straightLine)) {
            s = potentialSharedPoint;
          } else {
            s = sharedEdge.closestPointTo(lastSharedPoint);
          }

          sharedEdges.Add(sharedEdge);
        }
        finalPath.addFirst(s);
        lastSharedPoint = s;
      } else {
        finalPath.addFirst(start);
      }
      currentTriangle = previousTriangle;
    } while (currentTriangle != null);

    return finalPath;
  }

  //Removes the zigzags in the path. Note: path.count >= 3
  private static Path removeZigZags(Path path, List<Segment> sharedEdges) {
    Path newPath = new Path();

    // Reversed to run from start to end, so the edge crossed to reach pts[j] is sharedEdges[j-1].
    sharedEdges.Reverse();

    List<Vertex> pts = path.toList();
    List<bool> discards = new List<bool>();
    List<Tuple<int, double>> angles = new List<Tuple<int, double>>();
    discards.Add(false);
    angles.Add(new Tuple<int, double>(0, 0));
    for (int i = 1; i < pts.Count-1; ++i) {
      discards.Add(false);
      // Angle at each interior point between its two neighbours: a straight run like
      // (0,0),(1,0),(2,0) gives pi and a right-angle turn gives pi/2; endpoints get 0.
      angles.Add(new Tuple<int, double>(i, Math.Acos(Segment.dot((pts[i-1] - pts[i]).getValue().normalized, (pts[i+1] - pts[i]).getValue().normalized))));
    }
    discards.Add(false);
    angles.Add(new Tuple<int, double>(pts.Count-1, 0));

    // Straightest points are tried first, and each discard restarts the scan from the largest
    // remaining angle.
    angles = angles.OrderByDescending(t => t._2).ToList();
    bool finished = false;
    while (!finished) {
      finished = true;
      for(int i = 0; i < angles.Count; ++i) {
        int currentIndex = angles[i]._1;
        // Endpoints are skipped, so they are never discarded and the neighbour searches below
        // always find a kept point.
        if (currentIndex > 0 && currentIndex < pts.Count-1) {
          int indexBefore = currentIndex-1;
          for (int j=currentIndex-1; j >= 0; --j) {
            if (!discards[j]) {
              indexBefore = j;
              break;
            }
          }
          int indexAfter = currentIndex+1;
          for (int j=currentIndex+1; j < pts.Count; ++j) {
            if (!discards[j]) {
              indexAfter = j;
              break;
            }
          }

          Segment newSegment = new Segment(pts[indexBefore], pts[indexAfter]);
          bool discard = true;
          // The shortcut is accepted only if it still crosses every shared edge between its two
          // ends, including those of points already discarded.
          for (int j=indexBefore+1; j < indexAfter; ++j) {
            if (!sharedEdges[j-1].intersect(newSegment))
              discard = false;
          }

          if (discard) {
            discards[currentIndex] = true;
            angles.RemoveAt(i);
            finished = false;
            break;
          }
        }
      }
    }

    for (int i = 0; i < pts.Count; ++i) {
      if (!discards[i])
        newPath.addLast(pts[i]);
    }

    return newPath;
  }



}
