using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Jobs 1 to 4, typed at the player as the README shows. With the shipped map and camera, screen
/// (512,484) is the ship, (212,234) open sea, (782,324) the hill and (512,760) off the map.
/// </summary>
public class PlayerTests {
  private static List<string> ships(List<string> output) {
    return output.Where(line => line.StartsWith("Ship ")).ToList();
  }

  [Fact]
  public void ServerBuildsTheMapAndDeploysTheShip() {
    List<string> output = Program.play("server", "wait 1");

    Assert.Contains("Scene Game", output);
    // Four map regions and the volume terrain.
    Assert.Contains(output, line => line.StartsWith("Meshes: 5, triangles: ") && !line.Contains("navigation mesh: 0 "));
    Assert.Equal("Ship (500.00, -200.00, -50.00) scale 1.00 not selected", Assert.Single(ships(output)));
  }

  [Fact]
  public void ClickOnTheShipTogglesItsSelection() {
    List<string> output = Program.play("server", "wait 1", "click 512 484", "click 100 100", "click 512 484");

    Assert.Equal(new[] {false, true, true, false}, ships(output).Select(line => !line.EndsWith("not selected")));
  }

  [Fact]
  public void RightClickFindsASeaPathAndRefusesLand() {
    List<string> output = Program.play("server", "wait 1", "rightclick 212 234", "click 512 484", "rightclick 962 324",
                                       "rightclick 212 234", "rightclick 782 324", "rightclick 512 760");
    List<int> rights = Enumerable.Range(0, output.Count).Where(i => output[i] == "Right").ToList();
    List<string> lines = output.Where(line => line.StartsWith("DrawLine")).ToList();

    Assert.Equal(5, rights.Count);
    // Around the island the bend north of the beach is dropped: the shortcut still clears it.
    Assert.Equal(2, output.Skip(rights[0]).Take(rights[1] - rights[0]).Count(line => line.StartsWith("DrawLine")));
    // Only the selected ship moves, so the first order draws no path.
    Assert.DoesNotContain(output.Take(rights[0]), line => line.StartsWith("DrawLine"));
    Assert.All(lines, line => Assert.EndsWith("RGBA(1, 0, 0, 1) for 2s", line));
    Assert.StartsWith("DrawLine (500.00, -200.00, -2.10) -> ", lines.First());
    Assert.Contains("-> (200.00, -450.00, -2.10)", lines.Last());
    Assert.Contains("Warning: Path Not found", output.Skip(rights[2]).Take(rights[3] - rights[2]));
    Assert.Contains("Warning: End point not in a triangle", output.Skip(rights[3]));
    Assert.DoesNotContain(output.Skip(rights[2]), line => line.StartsWith("DrawLine"));
  }

  [Fact]
  public void DragZoomAndKeysMoveTheCamera() {
    List<string> output = Program.play("server", "wait 1", "click 100 100", "drag 200 100", "zoom 0.1", "keys 1 -1");
    List<string> cameras = output.Where(line => line.StartsWith("Camera ")).ToList();

    Assert.Equal("Camera (400.00, -300.00, -500.00) size 384.00", cameras[2]);
    // The zoom keeps the point under the cursor in place and shrinks the ship with the view.
    Assert.Equal("Camera (371.92, -325.56, -500.00) size 349.44", cameras[3]);
    Assert.Contains("scale 0.91", ships(output)[3]);
    Assert.Equal("Camera (381.92, -335.56, -500.00) size 349.44", cameras[4]);
  }

  [Fact]
  public void ClientDoesNothingBeforeTheMasterServerAnswers() {
    List<string> output = Program.play("client", "wait 1");

    Assert.DoesNotContain("Scene ClientStart", output);
  }
}
