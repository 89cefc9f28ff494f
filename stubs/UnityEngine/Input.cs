// Stand-in for the Unity engine (not rebuilt): input, immediate-mode GUI, logging and scene
// loading. The host (stubs/Player) sets the input of each frame, reads what the GUI drew and loads
// the requested scene.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
  public static class Input {
    public static Vector3 mousePosition;
    public static readonly bool[] mouseButtonsDown = new bool[3];
    public static readonly bool[] mouseButtons = new bool[3];
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static bool GetMouseButtonDown(int button) { return mouseButtonsDown[button]; }
    public static bool GetMouseButton(int button) { return mouseButtons[button]; }

    public static float GetAxis(string axisName) {
      float value;
      axes.TryGetValue(axisName, out value);
      return value;
    }
  }

  public static class GUI {
    /// <summary>
    /// Where the mouse was clicked this frame, in GUI coordinates, or null.
    /// </summary>
    public static Vector2? click;
    /// <summary>
    /// What was drawn this frame.
    /// </summary>
    public static readonly List<string> drawn = new List<string>();

    public static void Label(Rect position, string text) {
      drawn.Add("Label \"" + text + "\"");
    }

    public static bool Button(Rect position, string text) {
      drawn.Add("Button \"" + text + "\"");
      return click.HasValue && position.Contains(click.Value);
    }
  }

  public static class Debug {
    public static void Log(object message) {
      Console.WriteLine(message);
    }

    public static void LogWarning(object message) {
      Console.WriteLine("Warning: " + message);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {
      Console.WriteLine("DrawLine " + start + " -> " + end + " " + color + " for " + duration.ToString(CultureInfo.InvariantCulture) + "s");
    }
  }
}

namespace UnityEngine.SceneManagement {
  public static class SceneManager {
    /// <summary>
    /// The scene asked for, loaded by the host at the end of the frame.
    /// </summary>
    public static string requested;

    public static void LoadScene(string sceneName) {
      requested = sceneName;
    }
  }
}

namespace UnityEngine.PlayerLoop {
}
