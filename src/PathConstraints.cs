/// <summary>
/// Decides whether a unit may enter a triangle: air passes anywhere, altitude zero or above needs
/// land, and altitude below zero needs sea.
/// </summary>
public class PathConstraints
{
  private bool air, sea, land;

  public PathConstraints(bool air, bool sea, bool land) {
    this.air = air;
    this.sea = sea;
    this.land = land;
  }

  public bool canGoThrough(TerrainTriangle triangle) {
    if (air)
      return true;
    if (triangle.getTerrain().getAltitude() >= 0 && land)
      return true;
    if (triangle.getTerrain().getAltitude() < 0 && sea)
      return true;
    return false;
  }
}
