/*
 * Builds a hidden height-field mesh. It lays a GRIDE_SIZE by GRIDE_SIZE grid of points over the
 * GameController bounds, lifts each point by altitudeAt, splits each cell into two triangles and
 * hands the result to a new MeshFilter.
 */
using System.Collections.Generic;
using UnityEngine;

public class VolumeTerrain
{
	private MeshFilter filter;

	public VolumeTerrain()
	{
		GameObject gameObject = new GameObject();
		MeshRenderer renderer = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		renderer.material = GameController.defaultMaterial;
		// The renderer starts disabled, so the mesh is built but not drawn.
		renderer.enabled = false;
		filter = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		List<Vector3> vertices = new List<Vector3>();
		for(int i = 0 ; i < Constants.GRIDE_SIZE; i ++){
			for(int j = 0 ; j < Constants.GRIDE_SIZE; j ++){
				// With a size of 5, i runs from 0 to 4, placing x at 0, 1/5 and up to 4/5 of the
				// width from minX.
				float x = GameController.minX + i*(GameController.maxX - GameController.minX)/Constants.GRIDE_SIZE;
				float y = GameController.minY + j*(GameController.maxY - GameController.minY)/Constants.GRIDE_SIZE;
				Vertex v = new Vertex(x, y);
				float z = GameController.altitudeAt(v);
				vertices.Add(new Vector3(x,y,-z));
			}
		}
		List<int> triangles = new List<int>();
		for(int i = 0; i < Constants.GRIDE_SIZE-1; i++){
			for(int j = 0; j < Constants.GRIDE_SIZE-1; j++){
				// Vertex (i,j) has index i*GRIDE_SIZE+j; a 5 by 5 grid gives 16 cells, 32
				// triangles and 96 indices.
				triangles.Add(i*Constants.GRIDE_SIZE + j);
				triangles.Add(i*Constants.GRIDE_SIZE + (j+1));
				triangles.Add((i+1)*Constants.GRIDE_SIZE + j);
				triangles.Add((i+1)*Constants.GRIDE_SIZE + (j+1));
				triangles.Add((i+1)*Constants.GRIDE_SIZE + j);
				triangles.Add(i*Constants.GRIDE_SIZE + (j+1));
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();
		filter.mesh = mesh;
	}
}
