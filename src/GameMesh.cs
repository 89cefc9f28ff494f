/*
 * Serves as the base for drawable objects. addToGame creates a fresh GameObject carrying a
 * MeshRenderer and MeshFilter for subclasses to fill, and removeFromGame destroys it only while
 * isAddedToGame is set.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;

public abstract class GameMesh {
    protected GameObject gameObject;
    protected MeshRenderer renderer;
    protected MeshFilter filter;
    /// <summary>
    /// Depth handed to triangulation by GamePolygon.
    /// </summary>
    protected float z;

    protected bool isAddedToGame;

    protected GameMesh() {
        
    }

    public virtual void addToGame() {
        isAddedToGame = true;
        gameObject = new GameObject();
        renderer = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
        filter = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
    }

    public virtual void removeFromGame() {
        if (isAddedToGame) {
            Object.Destroy(gameObject);
            isAddedToGame = false;
        }
    }
}
