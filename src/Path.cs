using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ordered list of waypoints from start to end.
/// </summary>
public class Path
{
  private LinkedList<Vertex> path;

  public Path() {
    path = new LinkedList<Vertex>();
  }

  //Adds pt to the end of the path
  public void addLast(Vertex pt) {
    path.AddLast(pt);
  }

  //Adds pt at the begining of the path
  public void addFirst(Vertex pt) {
    path.AddFirst(pt);
  }

  public void debugDisplay() {
    Vertex prev = null;
    bool first = true;
    foreach(Vertex pt in path) {
      if(!first) {
        // Drawn at z -2.1 so the red line renders in front of the map for two seconds.
        Debug.DrawLine(prev.getVector3(-2.1f), pt.getVector3(-2.1f), Color.red, 2);
      }
      first = false;
      prev = pt;
    }
  }

  //Returns a list of the elements of the path in the right order.
  public List<Vertex> toList() {
    List<Vertex> pts = new List<Vertex>();
    foreach(Vertex pt in path) {
      pts.Add(pt);
    }
    return pts;
  }

}
