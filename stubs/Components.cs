// Stand-in for Unity's built-in components and assets: Camera, Material, Mesh, renderers,
// colliders, TextAsset, textures, sprites, audio, Animation, Animator, ParticleSystem, TextMesh
// and Resources. Nothing is drawn or heard; each keeps the state that the scripts read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
	}

	public class Mesh : Object
	{
		readonly List<int[]> submeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices;
		public Vector2[] uv;
		public Color[] colors;

		public int subMeshCount
		{
			get { return submeshes.Count; }
			set { while (submeshes.Count < value) submeshes.Add(new int[0]); }
		}

		public void SetTriangles(int[] triangles, int submesh) { submeshes[submesh] = triangles; }
		/// <summary>Normals serve only lighting, which nothing here draws.</summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
		/// <summary>
		/// Reading material returns the shared first entry of materials itself, so a change reaches
		/// every renderer holding it; Unity instead gives each renderer its own copy on first
		/// access.
		/// </summary>
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { materials = new Material[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays in real time: isPlaying from Play until Stop or until the clip's length has passed.</summary>
	public class AudioSource : Behaviour
	{
		float endsAt = -1f;
		public AudioClip clip;
		public float volume = 1f;
		public float minDistance = 1f;

		public bool isPlaying { get { return clip != null && Time.realtimeSinceStartup < endsAt; } }
		public void Play() { endsAt = clip == null ? -1f : Time.realtimeSinceStartup + clip.length; }
		public void Stop() { endsAt = -1f; }
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float length { get { return clip.length; } }
	}

	/// <summary>Plays clips in scaled time; isPlaying for the clip's length.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		float endsAt = -1f;
		public AnimationClip clip;

		public void AddClip(AnimationClip added, string newName)
		{
			states[newName] = new AnimationState { clip = added };
			if (clip == null) clip = added;
		}

		/// <summary>
		/// A name that was never added throws KeyNotFoundException here, unlike Unity, which gives
		/// null.
		/// </summary>
		public AnimationState this[string name] { get { return states[name]; } }
		public bool isPlaying { get { return Time.time < endsAt; } }

		public bool Play()
		{
			if (clip == null) return false;
			endsAt = Time.time + clip.length;
			return true;
		}

		public bool Play(string name)
		{
			AnimationState state;
			if (!states.TryGetValue(name, out state)) return false;
			endsAt = Time.time + state.length;
			return true;
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		int playing;

		/// <summary>A stable hash of a state name (FNV-1a).</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in name) hash = (hash ^ c) * 16777619;
				return hash;
			}
		}

		/// <summary>
		/// Only records the hash: the stub has no states to enter or animate, and speed is never
		/// applied.
		/// </summary>
		public void Play(int stateNameHash) { playing = stateNameHash; }
	}

	public static class Resources
	{
		/// <summary>
		/// Serves only objects given to Engine.RegisterAsset under that exact path, not assets from
		/// the project's Resources folders.
		/// </summary>
		public static Object Load(string path) { return Engine.Asset(path); }
		/// <summary>Memory is the runtime's to collect here.</summary>
		public static void UnloadUnusedAssets() { }
	}
}
