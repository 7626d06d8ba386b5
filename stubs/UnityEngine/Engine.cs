// Stand-in for Unity's player loop and scene loading (UnityEngine): the part the host drives, not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Animation> s_animations = new List<Animation>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<Object> s_destroyQueue = new List<Object>();
		internal static List<Component> s_batch;
		internal static bool s_makingAsset;
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		const int MaxFillDepth = 3;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal sealed class Invocation { public MonoBehaviour owner; public string name; public float at; }

		public static bool QuitRequested { get; internal set; }

		public static void LoadScene(Action build)
		{
			Batch(build, true);
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_live) { Call(b, "OnApplicationPause", false); Call(b, "OnApplicationFocus", true); }
		}

		/// <summary>
		/// Unlike Unity's player loop, a frame here calls no FixedUpdate or OnGUI and runs no
		/// physics; time moves by exactly the deltaTime passed in.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour b in s_behaviours.ToArray())
					if (b.m_live && !b.m_started)
					{
						b.m_started = again = true;
						if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
					}
			}
			foreach (MonoBehaviour b in s_behaviours.ToArray()) if (b.m_live && b.m_started) Call(b, "Update");
			foreach (Invocation i in s_invokes.ToArray())
				if (Time.time >= i.at && s_invokes.Remove(i) && !i.owner.m_dead) Call(i.owner, i.name);
			RunCoroutines(false);
			foreach (Animation a in s_animations.ToArray()) a.Tick(Time.deltaTime);
			foreach (MonoBehaviour b in s_behaviours.ToArray()) if (b.m_live && b.m_started) Call(b, "LateUpdate");
			while (s_destroyQueue.Count > 0)
			{
				Object[] queue = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in queue) Kill(o);
			}
			RunCoroutines(true);
		}

		public static void HoldKey(KeyCode key) { Input.s_pendingKeys.Add(key); }
		public static void SetAxis(string name, float value) { Input.s_pendingAxes[name] = value; }
		public static void SetPrefsFile(string path) { PlayerPrefs.Load(path); }

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) if (go.m_transform.m_parent == null) Kill(go);
			s_objects.Clear(); s_behaviours.Clear(); s_animations.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear();
			s_batch = null;
			Time.Reset();
			Input.Reset();
			Resources.s_cache.Clear();
			QuitRequested = false;
		}

		// ---- objects and their life ----
		internal static void Batch(Action action, bool fill)
		{
			List<Component> outer = s_batch, mine = new List<Component>();
			s_batch = mine;
			try
			{
				action();
				if (fill) for (int i = 0; i < mine.Count; i++) Fill(mine[i]);
			}
			finally { s_batch = outer; }
			if (outer != null) { outer.AddRange(mine); return; }
			foreach (Component c in mine) c.m_pending = false;
			foreach (Component c in mine) if (c is MonoBehaviour b) Activate(b);
		}

		internal static Component Create(GameObject go, Type type, bool require = true)
		{
			if (require)
				foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (go.m_components.Find(c => r.m_Type0.IsInstanceOfType(c)) == null) Create(go, r.m_Type0);
			GameObject prev = Component.s_owner;
			Component.s_owner = go;
			Component made;
			try { made = (Component)Activator.CreateInstance(type, true); }
			finally { Component.s_owner = prev; }
			made.m_go = go;
			go.m_components.Add(made);
			if (!go.m_asset)
			{
				if (made is MonoBehaviour b) s_behaviours.Add(b);
				if (made is Animation a) s_animations.Add(a);
			}
			if (s_batch != null) { made.m_pending = true; s_batch.Add(made); }
			return made;
		}

		internal static Component Add(GameObject go, Type type, bool fill)
		{
			Component made = null;
			Batch(() => made = Create(go, type), fill);
			return made;
		}

		internal static Component AutoAdd(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform)) return null;
			return Add(go, type, true);
		}

		internal static GameObject Placeholder(string name, GameObject parent, int depth)
		{
			bool prev = s_makingAsset;
			s_makingAsset = parent != null && parent.m_asset;
			GameObject go;
			try { go = new GameObject(name); }
			finally { s_makingAsset = prev; }
			go.m_placeholder = depth;
			if (parent != null) go.m_transform.Attach(parent.m_transform);
			return go;
		}

		internal static void Activate(MonoBehaviour b)
		{
			if (b.m_pending || b.m_dead || b.m_go.m_asset || !b.m_go.activeInHierarchy) return;
			if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.m_live && !b.m_dead && b.m_go.activeInHierarchy) { b.m_live = true; Call(b, "OnEnable"); }
		}

		internal static void Deactivate(MonoBehaviour b)
		{
			if (b.m_live) { b.m_live = false; Call(b, "OnDisable"); }
		}

		internal static void ChangeActive(GameObject go, Action change)
		{
			List<(GameObject, bool)> before = new List<(GameObject, bool)>();
			Snapshot(go, before);
			change();
			foreach ((GameObject g, bool was) in before)
			{
				bool now = g.activeInHierarchy;
				if (now == was || g.m_dead) continue;
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour b)
					{
						if (now) Activate(b);
						else { Deactivate(b); StopCoroutines(b); }
					}
			}
		}
		static void Snapshot(GameObject go, List<(GameObject, bool)> list)
		{
			list.Add((go, go.activeInHierarchy));
			foreach (Transform t in go.m_transform.m_children) Snapshot(t.m_go, list);
		}

		internal static IEnumerable<Object> Live(Type type)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_dead || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void Kill(Object o)
		{
			if (o is null || o.m_dead) return;
			if (o is Transform t) o = t.m_go;
			if (o is GameObject go)
			{
				foreach (Transform child in go.m_transform.m_children.ToArray()) Kill(child.m_go);
				foreach (Component c in go.m_components.ToArray()) KillComponent(c);
				go.m_dead = true;
				go.m_transform.Attach(null);
				s_objects.Remove(go);
			}
			else if (o is Component c) { KillComponent(c); c.m_go.m_components.Remove(c); }
			else o.m_dead = true;
		}
		static void KillComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				Deactivate(b);
				StopCoroutines(b);
				s_invokes.RemoveAll(i => i.owner == (object)b);
				if (b.m_awoken) Call(b, "OnDestroy");
				s_behaviours.Remove(b);
			}
			if (c is Animation a) s_animations.Remove(a);
			c.m_dead = true;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Fields))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0)) found = m;
			return s_methods[(type, name)] = found;
		}

		internal static object Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			if (!b.m_go.activeInHierarchy || b.m_dead)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = b };
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in s_coroutines) if (c.m_owner == (object)b) c.m_done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done || (c.m_wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (c.m_owner.m_dead || !c.m_owner.m_go.activeInHierarchy) { c.m_done = true; continue; }
				if (endOfFrame || Ready(c)) Advance(c);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		static bool Ready(Coroutine c)
		{
			if (Time.frameCount <= c.m_frame) return false;
			if (c.m_wait is WaitForSeconds) return Time.time >= c.m_wake;
			if (c.m_wait is WWW w) return w.isDone;
			if (c.m_wait is Coroutine other) return other.m_done;
			return true;
		}

		static void Advance(Coroutine c)
		{
			while (!c.m_done)
			{
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.m_done = true; return; }
				if (c.m_done) return;
				if (!more)
				{
					c.m_stack.Pop();
					if (c.m_stack.Count > 0) continue;
					c.m_done = true;
					foreach (Coroutine waiting in s_coroutines.ToArray())
						if (waiting.m_wait == c && !waiting.m_done && waiting.m_frame < Time.frameCount) Advance(waiting);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.m_stack.Push(nested); continue; }
				c.m_wait = y;
				c.m_frame = Time.frameCount;
				if (y is WaitForSeconds w) c.m_wake = Time.time + w.m_seconds;
				return;
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_go;
			if (src == null)
			{
				Object copy = original.Copy();
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = null;
			Batch(() =>
			{
				root = CloneTree(src, null, map);
				root.m_name = src.m_name + "(Clone)";
				root.m_transform.m_pos = place ? position : src.m_transform.position;
				root.m_transform.m_rot = place ? rotation : src.m_transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyComponent(c, (Component)pair.Value, map);
			}, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.m_name) { tag = src.tag };
			go.m_active = src.m_active;
			go.m_placeholder = src.m_placeholder;
			map[src] = go;
			map[src.m_transform] = go.m_transform;
			Transform t = go.m_transform;
			t.m_pos = src.m_transform.m_pos; t.m_rot = src.m_transform.m_rot; t.m_scale = src.m_transform.m_scale;
			if (parent != null) t.Attach(parent);
			foreach (Component c in src.m_components) if (!(c is Transform)) map[c] = Create(go, c.GetType(), false);
			foreach (Transform child in src.m_transform.m_children) CloneTree(child.m_go, t, map);
			return go;
		}

		/// <summary>
		/// Unlike Unity's Instantiate, which copies only serialized fields, this copies every
		/// instance field except constants and delegates, private state included. Object references
		/// into the cloned tree are remapped, arrays and List&lt;&gt; fields become new copies, and
		/// other reference values such as dictionaries stay shared with the source.
		/// </summary>
		static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
		{
			dst.CopyFrom(src);
			for (Type t = src.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(dst, MapValue(f.GetValue(src), map));
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a && a.Rank == 1)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m2)) copy.SetValue(m2, i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object m3) ? m3 : e);
				return copy;
			}
			return v;
		}

		// ---- the scene fill ----
		static void Fill(Component c)
		{
			// Components on objects at placeholder depth MaxFillDepth or deeper are not filled. A
			// scene object's component fills at depth 1, its placeholder's component fills at 2,
			// and the next fills at 3; the placeholders made there stay empty.
			if (c.m_dead || c is Transform || c.m_go.m_placeholder >= MaxFillDepth) return;
			FillFields(c, c.m_go, "", c.m_go.m_placeholder + 1, new List<Type>());
		}

		static void FillFields(object target, GameObject owner, string prefix, int depth, List<Type> chain)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false)) continue;
					object v = f.GetValue(target), filled = FillValue(v, f.FieldType, owner, prefix + f.Name, depth, chain);
					if (!ReferenceEquals(v, filled)) f.SetValue(target, filled);
				}
		}

		static object FillValue(object v, Type type, GameObject owner, string path, int depth, List<Type> chain)
		{
			// Unlike Unity, where an unassigned object reference stays null, a null reference
			// field is given a value by Stand. Arrays, lists and [Serializable] classes are
			// created empty, as Unity's serializer does.
			if (typeof(Object).IsAssignableFrom(type)) return v ?? Stand(type, owner, path, depth);
			Type element = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				if (!typeof(Object).IsAssignableFrom(element) && !IsSerializableClass(element)) return v;
				IList list = (IList)v ?? (type.IsArray ? Array.CreateInstance(element, 0) : (IList)Activator.CreateInstance(type));
				for (int i = 0; i < list.Count; i++)
				{
					object e = list[i], filled = FillValue(e, element, owner, path + "[" + i + "]", depth, chain);
					if (!ReferenceEquals(e, filled)) list[i] = filled;
				}
				return list;
			}
			if (!IsSerializableClass(type) || chain.Contains(type)) return v;
			if (v == null) v = Activator.CreateInstance(type, true);
			chain.Add(type);
			FillFields(v, owner, path + ".", depth, chain);
			chain.RemoveAt(chain.Count - 1);
			return v;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");
		}

		/// <summary>
		/// Unity would leave these fields null. Here a non-abstract asset type gets a fresh
		/// instance named after the field path. A GameObject or component field takes the single
		/// live, non-placeholder match when exactly one exists. Otherwise it gets a new placeholder
		/// object under the owner, one level deeper, carrying a new component of that type.
		/// </summary>
		static Object Stand(Type type, GameObject owner, string path, int depth)
		{
			if (type.IsAbstract) return null;
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.m_name = path;
				return asset;
			}
			Object single = null;
			int count = 0;
			foreach (GameObject go in s_objects)
			{
				if (go.m_dead || go.m_placeholder > 0) continue;
				if (type == typeof(GameObject)) { single = go; count++; }
				else foreach (Component c in go.m_components) if (type.IsInstanceOfType(c)) { single = c; count++; }
			}
			if (count == 1) return single;
			GameObject made = Placeholder(path, owner, depth);
			if (type == typeof(GameObject)) return made;
			if (type == typeof(Transform)) return made.m_transform;
			return Create(made, type);
		}
	}
}
