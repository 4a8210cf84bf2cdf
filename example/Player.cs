using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part for the console: runs frames, turns typed commands into input, and
/// builds the level that a script loads.
/// </summary>
public class Player
{
	Vector2[] fingers = new Vector2[0];
	Vector2[] before = new Vector2[0];
	int fingersDown;
	string heldKey;

	public Player(string level)
	{
		Levels.Build(level);
	}

	public bool Ended { get { return Application.isQuitting; } }

	public void Do(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try
		{
			switch (w[0])
			{
				case "frames": Frames(int.Parse(w[1])); break;
				case "touch": Touch(w.Skip(1).Select(Num).ToArray()); break;
				case "release": Touch(new float[0]); break;
				case "mouse": Input.mousePosition = new Vector3(Num(w[1]), Num(w[2]), 0f); break;
				case "press": Input.mouseButtons[int.Parse(w[1])] = true; break;
				case "let": Input.mouseButtons[int.Parse(w[1])] = false; break;
				case "key": heldKey = w[1]; break;
				case "size": Screen.width = int.Parse(w[1]); Screen.height = int.Parse(w[2]); break;
				case "send": Find(w[1]).SendMessage(w[2], w[2].StartsWith("OnCollision") ? new Collision() : null); break;
				case "set": Set(w[1], w.Length > 2 ? w[2] : ""); break;
				case "show": Show(Find(w[1])); break;
				default: Engine.Log("unknown command " + w[0]); break;
			}
		}
		catch (FormatException e)
		{
			// A mistyped command is answered in one line, and the player reads on.
			Engine.Log(e.Message);
		}
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Ended; i++)
		{
			Input.touches = fingers.Select((p, f) => new UnityEngine.Touch {
				fingerId = f, position = p, deltaPosition = p - before[f],
				phase = f < fingersDown ? TouchPhase.Moved : TouchPhase.Began }).ToArray();
			if (heldKey != null) Input.keys.Add(heldKey);
			Engine.Frame(1f / 60f);
			Input.keys.Clear();
			heldKey = null;
			before = (Vector2[])fingers.Clone();
			fingersDown = fingers.Length;
			string level = Application.levelToLoad;
			if (level != null)
			{
				Engine.Clear();
				Levels.Build(level);
			}
		}
	}

	// Fingers already down keep their place, so their move shows as deltaPosition; the first
	// finger also holds mouse button 0 and moves the pointer.
	void Touch(float[] xy)
	{
		Vector2[] now = new Vector2[xy.Length / 2];
		for (int f = 0; f < now.Length; f++) now[f] = new Vector2(xy[2 * f], xy[2 * f + 1]);
		before = now.Select((p, f) => f < before.Length && f < fingersDown ? before[f] : p).ToArray();
		fingersDown = Math.Min(fingersDown, now.Length);
		fingers = now;
		Input.mouseButtons[0] = now.Length > 0;
		if (now.Length > 0) Input.mousePosition = now[0];
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new FormatException("no object " + name);
		return go;
	}

	// Sets a public static field of a script, as another script would.
	static void Set(string typeAndField, string value)
	{
		int dot = typeAndField.LastIndexOf('.');
		FieldInfo f = dot < 0 ? null : typeof(GM).Assembly.GetType(typeAndField.Substring(0, dot))?.GetField(typeAndField.Substring(dot + 1));
		if (f == null) throw new FormatException("no field " + typeAndField);
		f.SetValue(null, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
	}

	// Prints the object's pose, a mesh's vertices and every component's public fields.
	static void Show(GameObject go)
	{
		Engine.Log(go.name + " active " + go.active + " position " + go.transform.position + " rotation " + go.transform.rotation);
		foreach (Component c in go.GetComponents(typeof(Component)))
		{
			if (c is MeshFilter mf) Engine.Log("  MeshFilter.vertices = " + Format(mf.sharedMesh ? mf.sharedMesh.vertices : null));
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy))
				if (f.DeclaringType != typeof(Component))
					Engine.Log("  " + c.GetType().Name + "." + f.Name + " = " + Format(f.GetValue(f.IsStatic ? null : c)));
		}
	}

	// A material or an animation state shows its fields; a dictionary, its keys and values.
	static string Format(object v)
	{
		if (v is Material || v is AnimationState) return "{" + string.Join(", ", v.GetType().GetFields().Select(f => f.Name + " " + Format(f.GetValue(v)))) + "}";
		if (v is UnityEngine.Object o) return o ? o.name : "null";
		if (v is IDictionary d) return "[" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + " " + Format(d[k]))) + "]";
		if (v is IEnumerable e && !(v is string)) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
		return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
