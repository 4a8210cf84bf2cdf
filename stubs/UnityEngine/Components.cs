// Stand-in for the Unity engine: camera, physics, animation, sound, meshes and rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static Camera first;
		public int cullingMask = -1;
		public float fieldOfView = 60f;

		/// <summary>
		/// main is simply the first Camera constructed, unlike Unity, which returns an enabled
		/// camera tagged MainCamera.
		/// </summary>
		public Camera() { if (!first) first = this; }

		// The first camera made.
		public static Camera main { get { return first ? first : null; } }
		public static Camera mainCamera { get { return main; } }

		// The point on the view plane one unit ahead, for a screen point.
		Vector3 ViewDirection(Vector3 p)
		{
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
			return new Vector3((p.x / Screen.width * 2f - 1f) * t * aspect, (p.y / Screen.height * 2f - 1f) * t, 1f);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + transform.rotation * (ViewDirection(p) * p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.rotation * ViewDirection(p)); }
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Collision { }

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		// The nearest collider whose box around its object's position the ray crosses.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			// Unlike Unity, every collider is tested as an axis-aligned box of its size centred on
			// the object's position, ignoring rotation, scale and collider shape, with no length
			// limit or layer mask.
			foreach (GameObject go in Engine.objects.Where(o => o.active))
			{
				Collider c = go.GetComponent<Collider>();
				if (!c || !c.enabled) continue;
				Vector3 half = (c is BoxCollider box ? box.size : Vector3.one) * 0.5f, o = ray.origin - go.transform.position;
				float near = float.MinValue, far = float.MaxValue;
				float[] org = { o.x, o.y, o.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z }, h = { half.x, half.y, half.z };
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(dir[i]) < 1e-9f)
					{
						if (Math.Abs(org[i]) > h[i]) far = -1f;
						continue;
					}
					float t1 = (-h[i] - org[i]) / dir[i], t2 = (h[i] - org[i]) / dir[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (far < 0f || near > far) continue;
				float d = Math.Max(near, 0f);
				if (d < hit.distance) hit = new RaycastHit { collider = c, distance = d };
			}
			return hit.collider != null;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool freezeRotation;
		public Vector3 velocity;

		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		// The force acts over one physics step.
		public void AddForce(Vector3 force) { velocity += force / mass * Engine.fixedDeltaTime; }

		/// <summary>
		/// Only gravity and velocity move the body, with no collisions, drag or useGravity switch
		/// as in Unity.
		/// </summary>
		internal void Step(float dt)
		{
			velocity += Engine.gravity * dt;
			transform.position += velocity * dt;
		}
	}

	public class AnimationState
	{
		public float speed = 1f, time, length;
		public WrapMode wrapMode;
		public bool playing;
	}

	public class Animation : Behaviour
	{
		public readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { return states[name]; } }

		public void AddState(string name, float length) { states[name] = new AnimationState { length = length }; }

		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }
		public bool IsPlaying(string name) { return states[name].playing; }

		// Starts the state from its start unless it is already playing, and stops the others.
		public bool Play(string name)
		{
			AnimationState state = states[name];
			foreach (AnimationState s in states.Values) if (s != state) s.playing = false;
			if (!state.playing)
			{
				state.playing = true;
				state.time = 0f;
				Engine.Log("animation " + name + " started");
			}
			return true;
		}

		/// <summary>
		/// Switches at once with no blend, unlike Unity, which fades over time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }

		internal void Step(float dt)
		{
			foreach (AnimationState s in states.Values.Where(s => s.playing))
			{
				s.time += dt * s.speed;
				if (s.wrapMode == WrapMode.Loop) { if (s.time >= s.length) s.time %= s.length; }
				else if (s.speed != 0f && s.time >= s.length) s.playing = false;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		float played;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			played = 0f;
			Engine.Log("sound " + (clip ? clip.name : "") + " started");
		}

		public void Stop() { isPlaying = false; }

		internal void Step(float dt)
		{
			played += dt;
			if (!loop && (!clip || played >= clip.length)) isPlaying = false;
		}
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
		public int vertexCount { get { return verts.Length; } }
		public void Clear() { verts = new Vector3[0]; uvs = new Vector2[0]; tris = new int[0]; }
		public void RecalculateBounds() { }
		internal Mesh Copy() { return (Mesh)MemberwiseClone(); }
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool own;
		public Mesh sharedMesh { get { return shared; } set { shared = value; own = false; } }
		// Gives the object its own copy of the mesh the first time.
		public Mesh mesh
		{
			get
			{
				if (!own && shared) { shared = shared.Copy(); own = true; }
				return shared;
			}
		}
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public int renderQueue = 2000;
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[0];
		/// <summary>
		/// Returns the shared first material itself, whereas Unity gives the renderer its own copy
		/// on first access.
		/// </summary>
		public Material material { get { return materials[0]; } }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}
}
