/*
 * Collects quads and triangles into parallel lists, and Build then copies those lists into a Unity
 * Mesh that both constructors attach to a new MeshFilter and MeshRenderer on the given GameObject.
 * Each Add call appends the same number of entries to vertices, colors and uv, so index i in each
 * list describes one vertex, and triangle indices point back into vertices. Quads can instead go
 * to a second index list, which Build writes as submesh 1 only when it holds something. The Add
 * calls must come before Build, which rewrites the mesh from the whole lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshBuilder
{
    private MeshFilter filter;

    private MeshRenderer renderer;

    public Mesh mesh;

    private List<Vector3> vertices = new List<Vector3>();

    private List<int> triangles = new List<int>();

    /// <summary>
    /// Indices for submesh 1; AddQuad fills it when called with any nonzero submesh, and AddTri
    /// never does.
    /// </summary>
    private List<int> triangles2 = new List<int>();

    private List<Vector2> uv = new List<Vector2>();

    private List<Color> colors = new List<Color>();

    public MeshBuilder(GameObject o, Material mat)
    {
        this.filter = o.AddComponent<MeshFilter>();
        this.renderer = o.AddComponent<MeshRenderer>();
        this.renderer.material = mat;
        // The same new Mesh is stored in sharedMesh and in mesh, so what Build writes to mesh is
        // what the filter shows.
        this.mesh = (this.filter.sharedMesh = new Mesh());
    }

    public MeshBuilder(GameObject o, Material mat, Material mat2)
    {
        this.filter = o.AddComponent<MeshFilter>();
        this.renderer = o.AddComponent<MeshRenderer>();
        // Unity draws submesh k with material k, so mat draws triangles and mat2 draws triangles2.
        this.renderer.materials = new Material[]
        {
            mat,
            mat2
        };
        this.mesh = (this.filter.sharedMesh = new Mesh());
    }

    public void AddQuad(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4, Color c, int submesh = 0)
    {
        this.vertices.Add(v1);
        this.vertices.Add(v2);
        this.vertices.Add(v3);
        this.vertices.Add(v4);
        // Indices are taken from the count after the four vertices are added. For example, with 4
        // vertices already present the new ones are 4 to 7, and the triangles are (4,5,6) and
        // (4,6,7), splitting the quad along the v1 to v3 diagonal.
        if (submesh == 0)
        {
            this.triangles.Add(this.vertices.Count - 4);
            this.triangles.Add(this.vertices.Count - 3);
            this.triangles.Add(this.vertices.Count - 2);
            this.triangles.Add(this.vertices.Count - 4);
            this.triangles.Add(this.vertices.Count - 2);
            this.triangles.Add(this.vertices.Count - 1);
        }
        else
        {
            this.triangles2.Add(this.vertices.Count - 4);
            this.triangles2.Add(this.vertices.Count - 3);
            this.triangles2.Add(this.vertices.Count - 2);
            this.triangles2.Add(this.vertices.Count - 4);
            this.triangles2.Add(this.vertices.Count - 2);
            this.triangles2.Add(this.vertices.Count - 1);
        }
        this.colors.Add(c);
        this.colors.Add(c);
        this.colors.Add(c);
        this.colors.Add(c);
        // Corners v1 to v4 get UVs (0,0), (0,1), (1,1), (1,0) in that order.
        this.uv.Add(new Vector2(0f, 0f));
        this.uv.Add(new Vector2(0f, 1f));
        this.uv.Add(new Vector2(1f, 1f));
        this.uv.Add(new Vector2(1f, 0f));
    }

    public void AddTri(Vector3 v1, Vector3 v2, Vector3 v3, Color c)
    {
        this.vertices.Add(v1);
        this.vertices.Add(v2);
        this.vertices.Add(v3);
        this.triangles.Add(this.vertices.Count - 3);
        this.triangles.Add(this.vertices.Count - 2);
        this.triangles.Add(this.vertices.Count - 1);
        this.colors.Add(c);
        this.colors.Add(c);
        this.colors.Add(c);
        this.uv.Add(new Vector2(0f, 0f));
        this.uv.Add(new Vector2(0f, 1f));
        this.uv.Add(new Vector2(1f, 1f));
    }

    public void Build()
    {
        // Vertices are set before SetTriangles because Unity checks triangle indices against the
        // current vertex count.
        this.mesh.vertices = this.vertices.ToArray();
        this.mesh.uv = this.uv.ToArray();
        this.mesh.SetTriangles(this.triangles.ToArray(), 0);
        if (this.triangles2.Count > 0)
        {
            this.mesh.subMeshCount = 2;
            this.mesh.SetTriangles(this.triangles2.ToArray(), 1);
        }
        this.mesh.colors = this.colors.ToArray();
        // No vertex is shared between calls, so each face gets its own flat normal.
        this.mesh.RecalculateNormals();
    }
}
