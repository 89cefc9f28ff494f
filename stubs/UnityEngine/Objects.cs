// Stand-in for the Unity engine (not rebuilt): game objects, components and assets, as far as src
// and the player stand-in (stubs/Player) use them. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
  public class Object {
    public string name;

    /// <summary>
    /// Copies the object with its components and children, the copy standing at position.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
      GameObject copy = original.copy();
      copy.transform.position = position;
      return copy;
    }

    /// <summary>
    /// Takes the object and its children out of the scene.
    /// </summary>
    public static void Destroy(Object obj) {
      GameObject gameObject = (GameObject)obj;
      GameObject.live.Remove(gameObject);
      foreach (Transform child in gameObject.transform)
        Destroy(child.gameObject);
    }

    /// <summary>
    /// The object, or the object holding the component, survives the next scene load.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) {
      GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
      gameObject.dontDestroyOnLoad = true;
    }
  }

  public class GameObject : Object {
    /// <summary>
    /// Every object of the loaded scene, in the order they were made.
    /// </summary>
    public static readonly List<GameObject> live = new List<GameObject>();

    public readonly List<Component> components = new List<Component>();
    public readonly Transform transform;
    public bool dontDestroyOnLoad;

    public GameObject() {
      transform = (Transform)AddComponent(typeof(Transform));
      live.Add(this);
    }

    public Component AddComponent(Type componentType) {
      Component component = (Component)Activator.CreateInstance(componentType);
      component.gameObject = this;
      components.Add(component);
      return component;
    }

    public T GetComponent<T>() where T : Component {
      return components.OfType<T>().FirstOrDefault();
    }

    internal GameObject copy() {
      GameObject copy = new GameObject();
      copy.transform.localScale = transform.localScale;
      // The first component is the Transform that every GameObject makes for itself.
      foreach (Component component in components.Skip(1))
        copy.components.Add(component.copyTo(copy));
      foreach (Transform child in transform)
        copy.transform.children.Add(child.gameObject.copy().transform);
      return copy;
    }
  }

  public class Component : Object {
    public GameObject gameObject;

    public Transform transform { get { return gameObject.transform; } }

    internal Component copyTo(GameObject owner) {
      Component copy = (Component)MemberwiseClone();
      copy.gameObject = owner;
      return copy;
    }
  }

  public class Behaviour : Component {
  }

  public class MonoBehaviour : Behaviour {
  }

  public class Transform : Component, IEnumerable {
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public readonly List<Transform> children = new List<Transform>();

    public IEnumerator GetEnumerator() {
      return children.GetEnumerator();
    }
  }

  public class Renderer : Component {
    public Material material;
    public bool enabled = true;
  }

  public class MeshRenderer : Renderer {
  }

  public class SpriteRenderer : Renderer {
    public Sprite sprite;
  }

  public class MeshFilter : Component {
    public Mesh mesh;
  }

  public class Mesh : Object {
    public Vector3[] vertices;
    public int[] triangles;
    public Vector2[] uv;

    // Normals and bounds serve rendering only.
    public void RecalculateNormals() {}
    public void RecalculateBounds() {}
  }

  public class Material : Object {
  }

  public class Sprite : Object {
  }

  public static class Resources {
    /// <summary>
    /// An asset of the given type named after the file Assets/Resources/path.*, or null when there
    /// is no such file. Paths are relative to the working directory.
    /// </summary>
    public static Object Load(string path, Type systemTypeInstance) {
      string folder = System.IO.Path.GetDirectoryName("Assets/Resources/" + path);
      string name = System.IO.Path.GetFileName(path);
      if (!Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0)
        return null;
      Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
      asset.name = name;
      return asset;
    }
  }

  public static class Screen {
    public const int width = 1024, height = 768;
  }

  /// <summary>
  /// An orthographic camera looking along +z at the plane of the map.
  /// </summary>
  public class Camera : Behaviour {
    public float orthographicSize = 5;

    /// <summary>
    /// The first camera of the loaded scene.
    /// </summary>
    public static Camera main {
      get { return GameObject.live.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
    }

    /// <summary>
    /// orthographicSize is half the height of the view; the screen centre shows the camera's x and y.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) {
      float unitsPerPixel = 2 * orthographicSize / Screen.height;
      return new Vector3(transform.position.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                         transform.position.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                         transform.position.z + position.z);
    }
  }
}
