/*
 * Sets up and drives the game scene. Start runs in a fixed order: the terrain table must exist
 * before parseMap, which matches SVG fill colours against it, and classes must be loaded before
 * the first unit is built from classes[0]. The parsed shapes are made disjoint, added to the scene
 * and triangulated into static sets that pathfinding and altitude queries read through the static
 * getters. Update turns mouse and keyboard input into move requests for selected units and into
 * camera panning and zooming. All world state is static, so other classes reach it without an
 * instance.
 */
using System.Linq;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class GameController : MonoBehaviour {

  public static Material defaultMaterial;

  private static List<MapPolygon> map = new List<MapPolygon>();
  private static List<Country> countries = new List<Country>();
  private static List<DTerrain> terrains = new List<DTerrain>();

  private static Set<TerrainVertex> terrainVertices = new Set<TerrainVertex>();
  private static Set<TerrainSegment> terrainSegments = new Set<TerrainSegment>();
  private static Set<TerrainTriangle> terrainTriangles = new Set<TerrainTriangle>();

  /// <summary>
  /// Bounding box of every parsed map vertex, widened in parseMap; it starts inverted so the first
  /// vertex sets all four values.
  /// </summary>
  public static float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;

  public GameObject defaultUnit;
  public new Camera camera;


  /////////////////
  ///  Modules  ///
  /////////////////
  private static List<Module> modules;

  ////////////////
  ///  Classes ///
  ////////////////
  private static List<Class> classes;

  ///////////////
  /// Sprites ///
  ///////////////
  private static List<Sprite> sprites;

  ///////////////
  ///  Units  ///
  ///////////////
  private static List<DeployedUnit> units;
  /// <summary>
  /// Created at the end of Start; unitClicked adds units here and removes them.
  /// </summary>
  private static Set<DeployedUnit> selectedUnits;

	/// <summary>
	/// World point under the cursor at the end of the previous frame, used to hold that point in
	/// place while panning and zooming.
	/// </summary>
	private Vector3 oldMousePosition;

	// Use this for initialization
	void Start () {
    defaultMaterial = Resources.Load("Materials/Default", typeof(Material)) as Material;

    createCountries();

    initTerrains();

    List<MapPolygon> polygons = parseMap();

    genMap(polygons);

    new VolumeTerrain();

    loadModules();

    loadClasses();

    loadSprites();

    units = new List<DeployedUnit>();

    // The only unit at start, built from the first loaded class, so at least one class file must
    // exist.
    units.Add(new DeployedUnit(classes[0], new Vertex(500,-200), defaultUnit));

    selectedUnits = new Set<DeployedUnit>();

	}

	// Update is called once per frame
	void Update () {
    if (Input.GetMouseButtonDown(1)) {
      Vector2 mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
      Vertex destination = new Vertex(mouseWorldPosition);

			foreach (DeployedUnit unit in selectedUnits) {
        // Requests.moveUnit acts only on the server, where it plans a sea-only path and draws it.
        Requests.moveUnit(unit.getID(), destination);
      }

			Debug.Log("Right");
		}
		if (Input.GetMouseButton(2)) {
			// Middle-button drag shifts the camera by how far the world point under the cursor
			// moved since the last frame.
			camera.transform.position -= Camera.main.ScreenToWorldPoint(Input.mousePosition) - oldMousePosition;
		}

		if (Input.GetAxis("Zoom") != 0) {
			// Zoom axis 0.1 with ZOOM_SPEED 0.9 gives scale 0.91, shrinking the view by nine percent.
			float scale = 1 - Input.GetAxis("Zoom") * Constants.ZOOM_SPEED;
      camera.orthographicSize *= scale;
      // Same correction as panning, so the world point under the cursor stays in place as the view
      // shrinks or grows.
      camera.transform.position -= Camera.main.ScreenToWorldPoint(Input.mousePosition) - oldMousePosition;
      foreach (DeployedUnit unit in units) {
        // Unit sprites are rescaled by the same factor as the view.
        unit.scaleSprite(scale);
      }
		}

    // Moves a fixed step per frame, not scaled by frame time.
    camera.transform.position += new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) * Constants.CAMERA_SPEED;
    // Taken after the camera has moved, so the next frame compares against the current view.
    oldMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

  private void initTerrains() {
    // Kept in ascending altitude order: altitudeAt blends toward the next entry, and index 0 is
    // the fallback for unmatched colours and uncovered points.
    terrains.Add(new DTerrain(-100, "#3b498b", Resources.Load("Materials/Water", typeof(Material)) as Material));
    terrains.Add(new DTerrain(0, "#b7b42d", Resources.Load("Materials/Water", typeof(Material)) as Material));
    terrains.Add(new DTerrain(100, "#2db78b", Resources.Load("Materials/Grass", typeof(Material)) as Material));
    terrains.Add(new DTerrain(200, "#35a481", Resources.Load("Materials/Grass", typeof(Material)) as Material));
  }

  private void createCountries() {
    Country usa = new Country("USA");
    countries.Add(usa);

    Country china = new Country("China");
    countries.Add(china);
  }

  public List<MapPolygon> parseMap() {
    List<MapPolygon> polygons = new List<MapPolygon>();

    char[] whitespaceSeperators = new char[] {' '};
    char[] commaSeperators = new char[] {','};
    char[] semicolonSeperators = new char[] {';'};

    XmlDocument xmlDoc = new XmlDocument();
    // Only the first group inside the first svg element is read, and each of its children must
    // carry d and style attributes.
    xmlDoc.Load("Assets/Resources/Maps/map2.svg");
    XmlNode svg = xmlDoc.GetElementsByTagName("svg")[0];
    XmlNode group =  svg["g"];
    for (int i = 0; i < group.ChildNodes.Count; ++i) {
      string dString = group.ChildNodes[i].Attributes["d"].InnerText;

      ContourBuilder contourBuilder = new ContourBuilder();

      // Tokens are split on spaces. Comma pairs are relative steps added to the running x,y, with
      // y negated so SVG's downward axis points up. Starting at 0,0 makes the first pair an
      // absolute point.
      string[] sepDString = dString.Split(whitespaceSeperators);
      float x = 0, y = 0;
      bool tooMany = false;
      int count = 0;
      for(int j = 0; j < sepDString.Length; ++j) {
        if(sepDString[j].Contains(",")) {
          // After a "c" command and until the next command, only every third pair, the curve
          // endpoint, is kept; control points are skipped.
          if (tooMany) {
            ++count;
            if(count % 3 != 0) {
              continue;
            }
          }
          string[] subPoints = sepDString[j].Split(commaSeperators);
          x += float.Parse(subPoints[0]);
          y += -float.Parse(subPoints[1]);
          contourBuilder.addVertex(new Vertex(x,y));
        } else {
          tooMany = false;
          // Any other command only ends curve mode; "L" reads the next two tokens as an absolute
          // point.
          switch (sepDString[j]) {
            case "L":
              x = float.Parse(sepDString[++j]);
              y = -float.Parse(sepDString[++j]);
              contourBuilder.addVertex(new Vertex(x, y));
              break;
            case "c":
              tooMany = true;
              count = 0;
              break;
          }
        }
      }

      for (int j = 0; j < contourBuilder.count(); ++j) {
        x = contourBuilder.pointAt(j).x(); y = contourBuilder.pointAt(j).y();
        if (x < minX) minX = x;
        if (x > maxX) maxX = x;
        if (y < minY) minY = y;
        if (y > maxY) maxY = y;
      }

      // The fill colour must equal a terrain colour exactly, e.g. fill:#2db78b selects altitude
      // 100; with no match the polygon gets terrains[0].
      string style = group.ChildNodes[i].Attributes["style"].InnerText;
      string[] sepStyle = style.Split(semicolonSeperators);
      MapPolygon polygon = null;
      for(int j = 0; j < sepStyle.Length; ++j) {
        if (sepStyle[j].StartsWith("fill:")) {
          string color = sepStyle[j].Remove(0, "fill:".Length);
          for (int k = 0; k < terrains.Count; ++k) {
            if(terrains[k].getColor() == color) {
              polygon = new MapPolygon(contourBuilder.build(), terrains[k]);
            }
          }
        }
      }
      if (polygon == null) {
        polygon = new MapPolygon(contourBuilder.build(), terrains[0]);
      }
      polygons.Add(polygon);
    }

    return polygons;
  }

  private void loadModules() {
    modules = new List<Module>();
    modules.AddRange(HullModule.loadModules(Directory.GetFiles("Assets/Resources/Data/Modules/Hulls", "*.damodule")));
    modules.AddRange(EngineModule.loadModules(Directory.GetFiles("Assets/Resources/Data/Modules/Engines", "*.damodule")));
  }

  private void loadClasses() {
    classes = new List<Class>();
    classes.AddRange(Class.loadClasses(Directory.GetFiles("Assets/Resources/Data/Classes/Ships", "*.daclass"), ClassType.Ship));

  }

  private void loadSprites() {
    sprites = new List<Sprite>();
    sprites.Add(Resources.Load("Sprites/Navy/player", typeof(Sprite)) as Sprite);
  }


  public void genMap(List<MapPolygon> mapPolygons) {
    //Generate list of slicedpolygons from list of polygons
    List<SlicedPolygon> slicedPolygons = new List<SlicedPolygon>(mapPolygons.Count);
    foreach(MapPolygon polygon in mapPolygons) {
      slicedPolygons.Add(polygon.getSlicedPolygon());
    }

    //no two polygons have an intersection
    for (int i = 0; i < mapPolygons.Count; ++i) {
      // Runs in list order, so each call sees the entries before index i already replaced.
      slicedPolygons[i] = slicedPolygons[i].difference(i+1,slicedPolygons);
    }

    for (int i=0; i < mapPolygons.Count; ++i) {
      // The rebuilt polygon takes the terrain of the parsed polygon at the same index, so both
      // lists must stay in the same order.
      MapPolygon newPolygon = new MapPolygon(slicedPolygons[i].cutLongEdges(), mapPolygons[i].getTerrain());
      newPolygon.addToGame();
      map.Add(newPolygon);

      // The same three static sets are passed for every polygon, so neighbouring polygons feed one
      // shared mesh.
      newPolygon.triangulate(terrainVertices, terrainSegments, terrainTriangles);
    }
  }

  public static List<DTerrain> getTerrains() {
    return terrains;
  }

  public static Set<TerrainTriangle> getTerrainTriangles() {
    return terrainTriangles;
  }

  /// <summary>
  /// Returns the terrain of the first containing polygon in map order, or terrains[0] when no
  /// polygon covers p.
  /// </summary>
  public static DTerrain getTerrainAt(Vertex p) {
    foreach(MapPolygon mp in map) {
      if(mp.isPointInside(p)) {
        return mp.getTerrain();
      }
    }
    return terrains[0];
  }

  /// <summary>
  /// A point outside every polygon gives -10000. Inside, the last containing polygon is used. The
  /// top terrain returns its own altitude, and any lower terrain rises toward the next terrain by
  /// distance to that terrain's nearest polygon, reaching the higher altitude at distance 0.
  /// </summary>
  public static float altitudeAt(Vertex p) {

    MapPolygon mp = null;
    foreach (MapPolygon mp2 in map) {
      if (mp2.isPointInside(p)) {
        mp = mp2;
      }
    }
    if (mp == null) {
      return -10000;
    }


    int terrainLevel = 0;
    for (int i = 0; i < terrains.Count; ++i) {
      if (terrains[i] == mp.getTerrain()) {
        terrainLevel = i;
        break;
      }
    }
    if(terrainLevel == terrains.Count-1) {
      return mp.getTerrain().getAltitude();
    } else {
      DTerrain higherTerrain = terrains[terrainLevel+1];
      float minDistance = float.MaxValue;
      foreach (MapPolygon mp2 in map) {
        if (mp2.getTerrain() == higherTerrain) {
          float distance = mp2.getSlicedPolygon().distanceTo(p);
          if (distance < minDistance) minDistance = distance;
        }
      }
      // With no polygon of the higher terrain, minDistance stays at float.MaxValue and this branch
      // returns the base altitude.
      if (minDistance >= Constants.MAX_DISTANCE_SLOPE) return mp.getTerrain().getAltitude();
      else {
        // With MAX_DISTANCE_SLOPE 10000 and distance 2500, the factor is 0.75, so altitudes 0 and
        // 100 give 75.
        float distanceFactor = (Constants.MAX_DISTANCE_SLOPE - minDistance) / Constants.MAX_DISTANCE_SLOPE;
        return distanceFactor * higherTerrain.getAltitude() + (1 - distanceFactor) * mp.getTerrain().getAltitude();
      }
    }
  }

  public static Set<TerrainVertex> getTerrainVertices() { return terrainVertices; }

  /// <summary>
  /// One-based: getSprite(1) returns the first loaded sprite.
  /// </summary>
  public static Sprite getSprite(int num) {
    return sprites[num - 1];
  }

  /// <summary>
  /// Toggles selection; returns true when the unit is now selected and false when it was just
  /// deselected.
  /// </summary>
  public static bool unitClicked(DeployedUnit unit) {
    if (selectedUnits.contains(unit)) {
      selectedUnits.remove(unit);
      return false;
    } else {
      selectedUnits.add(unit);
      return true;
    }
  }

  /// <summary>
  /// Linear search that returns null when no unit has that ID.
  /// </summary>
  public static DeployedUnit fromID(int unitID) {
    foreach(DeployedUnit unit in units) {
      if(unit.getID() == unitID) {
        return unit;
      }
    }
    return null;
  }
}
