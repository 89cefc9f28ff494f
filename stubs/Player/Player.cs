// Stands in for the Unity player, the host that loads the game's scenes and calls its scripts (the
// engine itself is not rebuilt). The scene files are not written, so the objects they would hold
// are made here. It runs frames as Unity does, about 60 a second, while standard input is read on
// another thread; each typed command acts on one frame:
//   server, client          the menu's two buttons
//   click X Y               left button at screen pixel X,Y (origin bottom left)
//   rightclick X Y          right button at X,Y
//   drag X Y                middle button held while the mouse moves to X,Y
//   zoom A, keys H V        the Zoom axis; the Horizontal and Vertical axes
//   wait N, quit            N frames without input; stop (as does the end of input)
// It prints what a screen would show: the log, drawn lines, scene loads, the meshes of the Game
// scene, and after each command the GUI drawn that frame, the camera and the ships.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player {
  // The ship sprite covers a square of this many world units at scale 1.
  private const float spriteSize = 32;

  private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

  public static void Main() {
    CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    BlockingCollection<string> lines = new BlockingCollection<string>();
    new Thread(() => {
      string line;
      while ((line = Console.ReadLine()) != null)
        lines.Add(line);
      lines.Add("quit");
    }) { IsBackground = true }.Start();

    loadScene("Menu");
    int waiting = 0;
    while (true) {
      string[] command = null;
      bool show = false;
      string line;
      if (waiting > 0) {
        show = --waiting == 0;
      } else if (lines.TryTake(out line)) {
        command = line.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
        if (command.Length == 0)
          continue;
        if (command[0] == "quit")
          return;
        if (command[0] == "wait") {
          waiting = int.Parse(command[1]) - 1;
          show = waiting <= 0;
          command = null;
        } else {
          show = true;
        }
      }
      frame(command, show);
      Thread.Sleep(16);
    }
  }

  public static void frame(string[] command, bool show) {
    List<MonoBehaviour> behaviours = all<MonoBehaviour>().ToList();
    List<MonoBehaviour> starting = behaviours.Where(started.Add).ToList();
    foreach (MonoBehaviour behaviour in starting)
      call(behaviour, "Start");
    if (starting.OfType<GameController>().Any()) {
      List<Mesh> meshes = all<MeshFilter>().Select(filter => filter.mesh).Where(mesh => mesh != null).ToList();
      Console.WriteLine("Meshes: " + meshes.Count + ", triangles: " + meshes.Sum(mesh => mesh.triangles.Length / 3) +
                        ", navigation mesh: " + GameController.getTerrainTriangles().count() + " triangles");
    }

    if (command != null)
      invoke(() => input(command));
    foreach (MonoBehaviour behaviour in behaviours)
      call(behaviour, "Update");
    GUI.drawn.Clear();
    foreach (MonoBehaviour behaviour in behaviours)
      call(behaviour, "OnGUI");

    Array.Clear(Input.mouseButtonsDown, 0, 3);
    Array.Clear(Input.mouseButtons, 0, 3);
    Input.axes.Clear();
    GUI.click = null;
    if (show)
      report();
    if (SceneManager.requested != null)
      loadScene(SceneManager.requested);
  }

  private static void input(string[] command) {
    float[] values = command.Skip(1).Select(float.Parse).ToArray();
    switch (command[0]) {
      case "server":
        all<Immortal>().First().startServer();
        break;
      case "client":
        all<Immortal>().First().startClient();
        break;
      case "click":
        Input.mousePosition = new Vector3(values[0], values[1]);
        Input.mouseButtonsDown[0] = Input.mouseButtons[0] = true;
        GUI.click = new Vector2(values[0], Screen.height - values[1]);
        UnitBehavior ship = shipAt(Input.mousePosition);
        if (ship != null)
          call(ship, "OnMouseDown");
        break;
      case "rightclick":
        Input.mousePosition = new Vector3(values[0], values[1]);
        Input.mouseButtonsDown[1] = Input.mouseButtons[1] = true;
        break;
      case "drag":
        Input.mousePosition = new Vector3(values[0], values[1]);
        Input.mouseButtons[2] = true;
        break;
      case "zoom":
        Input.axes["Zoom"] = values[0];
        break;
      case "keys":
        Input.axes["Horizontal"] = values[0];
        Input.axes["Vertical"] = values[1];
        break;
      default:
        Console.WriteLine("Unknown command: " + command[0]);
        break;
    }
  }

  private static UnitBehavior shipAt(Vector3 screenPoint) {
    if (Camera.main == null)
      return null;
    Vector3 point = Camera.main.ScreenToWorldPoint(screenPoint);
    return all<UnitBehavior>().FirstOrDefault(ship => {
      Transform transform = ship.transform;
      float half = spriteSize / 2 * transform.localScale.x;
      return Math.Abs(point.x - transform.position.x) <= half && Math.Abs(point.y - transform.position.y) <= half;
    });
  }

  private static void report() {
    if (GUI.drawn.Count > 0)
      Console.WriteLine("GUI: " + string.Join(", ", GUI.drawn));
    if (Camera.main != null)
      Console.WriteLine("Camera " + Camera.main.transform.position + " size " + Camera.main.orthographicSize.ToString("F2"));
    foreach (UnitBehavior ship in all<UnitBehavior>()) {
      bool marked = ship.transform.children.Any(child => child.gameObject.GetComponent<SpriteRenderer>().enabled);
      Console.WriteLine("Ship " + ship.transform.position + " scale " + ship.transform.localScale.x.ToString("F2") +
                        (marked ? " selected" : " not selected"));
    }
  }

  /// <summary>
  /// Drops the objects not kept by DontDestroyOnLoad and makes those of the scene.
  /// </summary>
  public static void loadScene(string name) {
    SceneManager.requested = null;
    GameObject.live.RemoveAll(o => !o.dontDestroyOnLoad);
    Console.WriteLine("Scene " + name);
    if (name == "Menu") {
      new GameObject().AddComponent(typeof(Immortal));
    } else if (name == "Game") {
      Camera camera = (Camera)new GameObject().AddComponent(typeof(Camera));
      camera.transform.position = new Vector3(500, -300, -500);
      camera.orthographicSize = 384;

      GameObject ship = new GameObject();
      ship.AddComponent(typeof(SpriteRenderer));
      ship.AddComponent(typeof(UnitBehavior));
      GameObject marker = new GameObject();
      marker.AddComponent(typeof(SpriteRenderer));
      ship.transform.children.Add(marker.transform);
      // A prefab is an asset, not an object of the scene.
      UnityEngine.Object.Destroy(ship);

      GameController controller = (GameController)new GameObject().AddComponent(typeof(GameController));
      controller.camera = camera;
      controller.defaultUnit = ship;
    }
  }

  private static IEnumerable<T> all<T>() where T : Component {
    return GameObject.live.SelectMany(o => o.components).OfType<T>();
  }

  private static void call(MonoBehaviour behaviour, string method) {
    MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    if (info != null)
      invoke(() => info.Invoke(behaviour, null));
  }

  /// <summary>
  /// A script's exception is logged and the frames go on, as in Unity.
  /// </summary>
  private static void invoke(Action action) {
    try {
      action();
    } catch (Exception e) {
      Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
    }
  }
}
