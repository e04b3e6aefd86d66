// Stand-in for Unity: transforms, and the scene that runs scripts frame by frame (Awake, Start,
// FixedUpdate with simple physics, Update, coroutines, destruction and level loads at the end of a
// frame), and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Transform composes each local position, rotation and scale with its parent's chain. Scene
	/// keeps the live objects, coroutines and queued destroys in static lists, and Step works
	/// through them in one order each frame: Start, then 0.02 s fixed steps each followed by
	/// Physics.Step, Update, coroutines, destroys, the preferences write and any pending level
	/// load. Instantiate first pairs every original in the copied hierarchy with its new object,
	/// then copies fields through that map, so references inside the hierarchy point at the copies.
	/// </summary>
	public class Transform : Component
	{
		[SerializeField] Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Keeps the world position, rotation and scale, as Unity does.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (m_Parent != null)
				{
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if (value != null)
				{
					value.m_Children.Add(this);
				}
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				if (ps.x != 0 && ps.y != 0 && ps.z != 0)
				{
					m_LocalScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				}
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index) { return m_Children[index]; }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(v.x / m_LocalScale.x, v.y / m_LocalScale.y, v.z / m_LocalScale.z);
		}
	}

	static class Scene
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static bool s_Building;
		internal static string s_PendingLevel;
		internal static string s_Level;
		internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static float s_FixedTime;
		internal static int s_Frame;
		internal const float FixedDeltaTime = 0.02f;
		internal static bool s_InFixedUpdate;

		static IEnumerable<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				foreach (Component c in go.m_Components)
				{
					if (c is MonoBehaviour)
					{
						list.Add((MonoBehaviour)c);
					}
				}
			}
			return list;
		}

		static bool Runs(MonoBehaviour script)
		{
			GameObject go = script.m_GameObject;
			return !script.m_Destroyed && !go.m_Destroyed && !go.m_Asset && go.m_Active && script.m_Awoken;
		}

		// Unity logs a script's exception and goes on with the frame.
		static void Call(MonoBehaviour script, string methodName)
		{
			MethodInfo method = Calls.Find(script.GetType(), methodName, null, false);
			if (method == null)
			{
				return;
			}
			try
			{
				Calls.Invoke(method, script, null);
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
		}

		// Awake runs once, when the object is active and outside a scene that is being built.
		internal static void AwakeObject(GameObject go)
		{
			if (s_Building || go.m_Asset || !go.m_Active || go.m_Destroyed)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script != null && !script.m_Awoken && !script.m_Destroyed)
				{
					script.m_Awoken = true;
					Call(script, "Awake");
				}
			}
		}

		internal static void Clear()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				Remove(go);
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_DestroyQueue.Clear();
		}

		internal static void Load(string level)
		{
			Clear();
			s_Level = level;
			Action build;
			if (!s_Builders.TryGetValue(level, out build))
			{
				Debug.LogError("Level " + level + " is not registered");
				return;
			}
			s_Building = true;
			try
			{
				build();
			}
			finally
			{
				s_Building = false;
			}
			foreach (GameObject go in s_Objects.ToArray())
			{
				AwakeObject(go);
			}
		}

		internal static void Step(float seconds)
		{
			s_Frame++;
			Time.s_DeltaTime = seconds * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;
			Input.BeginFrame();

			foreach (MonoBehaviour script in Scripts())
			{
				if (Runs(script) && script.enabled && !script.m_Started)
				{
					script.m_Started = true;
					Call(script, "Start");
				}
			}

			s_FixedTime += Time.s_DeltaTime;
			// Runs as many 0.02 s steps as the built-up time allows, with no cap, unlike Unity,
			// which limits one frame's fixed steps through Time.maximumDeltaTime.
			while (s_FixedTime >= FixedDeltaTime)
			{
				s_FixedTime -= FixedDeltaTime;
				s_InFixedUpdate = true;
				CallStarted("FixedUpdate");
				s_InFixedUpdate = false;
				Physics.Step(FixedDeltaTime);
			}

			CallStarted("Update");

			ResumeWaiting(false);
			ResumeWaiting(true);

			foreach (Object obj in s_DestroyQueue.ToArray())
			{
				Destroy(obj, true);
			}
			s_DestroyQueue.Clear();
			PlayerPrefs.Flush();

			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				Load(level);
			}
		}

		// Calls the method on every enabled script that runs and has started.
		static void CallStarted(string methodName)
		{
			foreach (MonoBehaviour script in Scripts())
			{
				if (Runs(script) && script.enabled && script.m_Started)
				{
					Call(script, methodName);
				}
			}
		}

		static void ResumeWaiting(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				bool waitsForEnd = co.m_Wait is WaitForEndOfFrame;
				if (waitsForEnd == endOfFrame && (endOfFrame || co.m_Frame < s_Frame))
				{
					s_Coroutines.Remove(co);
					GameObject go = co.m_Owner.m_GameObject;
					if (!co.m_Owner.m_Destroyed && !go.m_Destroyed && go.m_Active)
					{
						Resume(co);
					}
				}
			}
		}

		// Runs the routine to its next yield and waits for what it yielded: the end of the frame,
		// or else the next frame (a WWW is done as soon as it is made).
		internal static void Resume(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
				return;
			}
			if (more)
			{
				co.m_Wait = co.m_Routine.Current;
				co.m_Frame = s_Frame;
				s_Coroutines.Add(co);
			}
		}

		/// <summary>
		/// Marks the objects and their components destroyed without calling OnDestroy on any
		/// script, unlike Unity, which calls OnDestroy on scripts it destroys.
		/// </summary>
		static void Remove(GameObject go)
		{
			foreach (GameObject g in go.Hierarchy())
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components)
				{
					c.m_Destroyed = true;
				}
				s_Objects.Remove(g);
			}
			if (go.transform.m_Parent != null)
			{
				go.transform.m_Parent.m_Children.Remove(go.transform);
			}
		}

		internal static void Destroy(Object obj, bool now)
		{
			if (obj == null)
			{
				return;
			}
			if (!now)
			{
				s_DestroyQueue.Add(obj);
				return;
			}
			if (obj is GameObject)
			{
				Remove((GameObject)obj);
				return;
			}
			obj.m_Destroyed = true;
			if (obj is Component)
			{
				((Component)obj).m_GameObject.m_Components.Remove((Component)obj);
			}
		}

		internal static Object Instantiate(Object original)
		{
			if (original is ScriptableObject)
			{
				// The copy of a ScriptableObject takes every field, private and [NonSerialized]
				// ones too, unlike Unity, which copies only serialized fields.
				Object clone = (Object)CloneFields(original, Activator.CreateInstance(original.GetType(), true), null, true);
				clone.name = original.name + "(Clone)";
				return clone;
			}
			Component component = original as Component;
			GameObject root = component != null ? component.m_GameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyHierarchy(root, null, map);
			copy.name = root.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
				{
					CloneFields(pair.Key, pair.Value, map, false);
				}
			}
			// The copy of a prefab, which the host keeps inactive, is active.
			copy.m_Active = copy.m_Active || root.m_Asset;
			foreach (GameObject go in copy.Hierarchy())
			{
				AwakeObject(go);
			}
			return component != null ? map[component] : copy;
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.m_Active = source.m_Active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(copy.transform);
			}
			foreach (Component c in source.m_Components)
			{
				if (!(c is Transform) && !c.m_Destroyed)
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.m_GameObject = copy;
					copy.m_Components.Add(cc);
					map[c] = cc;
				}
			}
			foreach (Transform child in source.transform.m_Children)
			{
				CopyHierarchy(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		// Copies what Unity serializes (public fields and [SerializeField] ones), or every field
		// when all is set; references into the copied hierarchy point at the copies.
		static object CloneFields(object from, object to, Dictionary<Object, Object> map, bool all)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (all || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false))
					{
						f.SetValue(to, Remap(f.GetValue(from), map));
					}
				}
			}
			return to;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			Object mapped;
			if (obj != null && map != null && map.TryGetValue(obj, out mapped))
			{
				return mapped;
			}
			if (value is Array)
			{
				Array source = (Array)value, copy = (Array)source.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(source.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}
	}
}
