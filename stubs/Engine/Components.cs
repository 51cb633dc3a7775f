// Stand-in for the engine's built-in components and assets: they hold their data; no renderer, no
// animation graphs. Of physics only gravity: a Rigidbody2D falls and moves by its velocity; colliders
// touch nothing and raycasts hit nothing. AudioSource prints the clips it starts and stops.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Engine components and assets that only keep their data; gravity is the one physics effect
	/// they get.
	/// </summary>
	public class AudioClip : Object
	{
		public float length = 1;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
		public bool LoadAudioData() { return true; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] bool playing, paused;
		[NonSerialized] double startedAt;

		public bool isPlaying
		{
			get { return playing && !paused && clip != null && (loop || Time.realtime - startedAt < clip.length); }
		}
		public float time { get { return clip == null ? 0 : (float)((Time.realtime - startedAt) % Math.Max(clip.length, 1e-3f)); } }
		public void Play()
		{
			if (clip == null) return;
			playing = true;
			paused = false;
			startedAt = Time.realtime;
			EngineHost.Print("Audio: " + name + " plays " + clip.name + (loop ? " (loop)" : "") + " at volume " + volume.ToString("0.##"));
		}
		public void Stop()
		{
			if (playing && clip != null) EngineHost.Print("Audio: " + name + " stops " + clip.name);
			playing = paused = false;
		}
		public void Pause()
		{
			if (!playing || paused) return;
			paused = true;
		}
	}

	/// <summary>Keeps its parameters; a trigger stays set until ResetTrigger. Runs no graph.</summary>
	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Camera : Behaviour { }

	public class Texture2D : Object
	{
		public int width, height;
		[NonSerialized] internal byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			// Unity's LoadImage decodes PNG and JPG pixels, but this stub only reads width and
			// height from a PNG header and returns false for any other bytes.
			if (bytes != null && bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
				height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
				return true;
			}
			return false;
		}
		/// <summary>
		/// Gives back the bytes last passed to LoadImage, or an empty array, where Unity encodes
		/// the texture's pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return data ?? new byte[0]; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Unity's mesh getter returns a private copy of a shared mesh, but this stub returns the
		/// shared mesh itself.
		/// </summary>
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;
		public bool enableEmission = true;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			// Mass is ignored here, as if it were 1, and the change applies at once rather than in
			// a physics step.
			velocity += force * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
		}
		public void AddTorque(float torque) { angularVelocity += torque; }

		// A scene body that is not kinematic falls under Physics2D.gravity and moves by its velocity each frame.
		internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
		public Rigidbody2D() { all.Add(this); }
		internal static void Step(float dt)
		{
			all.RemoveAll(b => b.destroyed);
			foreach (Rigidbody2D b in all.ToArray())
				if (!b.isKinematic && b.owner != null && b.owner.inScene && b.owner.activeInHierarchy)
				{
					b.velocity += Physics2D.gravity * dt;
					b.transform.position += (Vector3)(b.velocity * dt);
				}
		}
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }
	public class CircleCollider2D : Collider2D { }
	public class PolygonCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; }

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		public int value;
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name)
		{
			// An unknown name becomes a new layer here, where Unity returns -1.
			int i = names.IndexOf(name);
			if (i >= 0) return i;
			names.Add(name);
			return names.Count - 1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) mask |= 1 << NameToLayer(n);
			return mask;
		}
	}

	/// <summary>Gravity for Rigidbody2D; queries find nothing.</summary>
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D(); }
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
