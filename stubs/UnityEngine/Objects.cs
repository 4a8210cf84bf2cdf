// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model: objects compare as null once destroyed, each game object
	/// keeps a component list that starts with its Transform, and each transform works out its
	/// world position and rotation from its parent chain.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Casts the original to GameObject, so passing a component throws here, while Unity clones
		/// the component together with its object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Log("Instantiate " + copy.name);
			return copy;
		}

		// Copies the object, its children and its components' field values into the scene.
		static GameObject Copy(GameObject src, Transform parent)
		{
			GameObject go = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
			go.active = src.active;
			go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component clone = (Component)c.MemberwiseClone();
				if (clone is MonoBehaviour mb) mb.awoken = mb.started = false;
				go.Attach(clone);
			}
			foreach (Transform child in src.transform.children) Copy(child.gameObject, go.transform);
			return go;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		/// <summary>
		/// Only game objects are accepted: a component throws on the cast, while Unity removes just
		/// that component from its object.
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t > 0f) { Engine.DestroyLater((GameObject)obj, t); return; }
			Engine.Log("destroyed " + obj.name);
			Engine.DestroyNow((GameObject)obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;
		public bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			return Attach((Component)Activator.CreateInstance(type, true));
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (Engine.objects.Contains(this)) Engine.Register(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		// Calls every method of that name on the object's scripts.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}

		// A name, or a /root/child/... path.
		public static GameObject Find(string name)
		{
			// Inactive objects are found too, while Unity's Find returns only active ones.
			if (!name.StartsWith("/")) return Engine.objects.Find(o => o.name == name);
			string[] parts = name.Substring(1).Split('/');
			Transform t = Engine.objects.Find(o => o.name == parts[0] && o.transform.parent == null)?.transform;
			for (int i = 1; i < parts.Length && t != null; i++) t = t.children.Find(c => c.name == parts[i]);
			return t == null ? null : t.gameObject;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Quaternion rot = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		// Rotations are kept normalized; an all-zero one stands for none.
		public Quaternion localRotation { get { return rot; } set { rot = value.Normalized(); } }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? rot : parentTransform.rotation * rot; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		// Its rows are the object's own axes in world space.
		public Matrix4x4 worldToLocalMatrix
		{
			// Holds rotation only, with no translation or scale, unlike Unity's
			// worldToLocalMatrix.
			get
			{
				Quaternion q = rotation;
				Vector3 r = q * Vector3.right, u = q * Vector3.up, f = q * Vector3.forward;
				return new Matrix4x4 { m00 = r.x, m01 = r.y, m02 = r.z, m10 = u.x, m11 = u.y, m12 = u.z, m20 = f.x, m21 = f.y, m22 = f.z };
			}
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void LookAt(Transform target) { LookAt(target.position); }
	}
}
