using UnityEngine;

public abstract class Requests
{
  protected Requests() {
  }

  //Requests a move of the unit toward the destination
  //requests are sent by the client to the server, the server approves it if possible
  public static void moveUnit(int unitID, Vertex destination) {

    if (NetworkManager.isServer()) {
      // Only the server computes paths; the unit may only cross sea triangles. The path is
      // currently only drawn for debugging.
      Path path = PathFinding.findPath(GameController.fromID(unitID).getPosition(), destination, GameController.getTerrainTriangles(), new PathConstraints(false, true, false));
      path.debugDisplay();
    }
  }

}
