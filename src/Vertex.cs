/*
 * Colours each mesh vertex once at start by height: y 0 gives red, y 1 gives green, and values
 * outside that range are clamped.
 */
using UnityEngine;

public class Vertex : MonoBehaviour
{
  void Start ()
  {
    Mesh m = GetComponent<MeshFilter>().mesh;
    Vector3[] vertices = m.vertices;
    Color[] colors = new Color[vertices.Length];
    for (int i = 0; i < vertices.Length; i++)
       colors[i] = Color.Lerp (Color.red, Color.green, vertices[i].y);
    m.colors = colors;
  }
  
  void Update ()
  {
  }
}
