/*
 * Terrain kind pairing an altitude with the fill colour string that map shapes are matched
 * against, and a rendering material.
 */
using UnityEngine;

public class DTerrain
{
  private int altitude;
  private Material material;
  private string color;

  public DTerrain(int altitude, string color, Material material)
  {
    this.altitude = altitude;
    this.color = color;
    this.material = material;
  }

  public int getAltitude() {
    return altitude;
  }

  public string getColor() {
    return color;
  }

  public Material getMaterial() {
    return material;
  }

}
