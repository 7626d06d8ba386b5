// Stand-in for Unity's GameObject (UnityEngine), written from its callers in src/.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active = true, m_asset;
		internal int m_placeholder; // 0: made by the game or host; n: placeholder n levels deep in the scene fill

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_name = name;
			m_asset = Engine.s_makingAsset;
			m_transform = (Transform)Engine.Create(this, typeof(Transform));
			if (!m_asset) Engine.s_objects.Add(this);
		}

		internal string tag { get; set; } = "Untagged";
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		internal AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public bool activeSelf { get { return m_active; } }
		internal bool activeInHierarchy { get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.m_go.activeInHierarchy); } }
		public void SetActive(bool value) { Engine.ChangeActive(this, () => m_active = value); }
		public void SetActiveRecursively(bool state) { Engine.ChangeActive(this, () => SetAll(this, state)); }
		static void SetAll(GameObject go, bool state)
		{
			go.m_active = state;
			foreach (Transform t in go.m_transform.m_children) SetAll(t.m_go, state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.Add(this, type, false); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		/// <summary>
		/// A type with no matching component on a placeholder object (m_placeholder above zero)
		/// gets one added on the fly, unlike Unity, which returns null.
		/// </summary>
		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c;
			return m_placeholder > 0 ? Engine.AutoAdd(this, type) : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		internal Component GetComponentInChildren(Type type)
		{
			Component c = FindInChildren(this, type);
			return c == null && m_placeholder > 0 ? Engine.AutoAdd(this, type) : c;
		}
		static Component FindInChildren(GameObject go, Type type)
		{
			if (!go.activeInHierarchy) return null;
			foreach (Component c in go.m_components) if (type.IsInstanceOfType(c)) return c;
			foreach (Transform t in go.m_transform.m_children)
			{
				Component c = FindInChildren(t.m_go, type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components) if (c is T t) list.Add(t);
			foreach (Transform t in go.m_transform.m_children) Collect(t.m_go, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour b && Engine.FindMethod(b.GetType(), methodName) != null) { received = true; Engine.Call(b, methodName, value); }
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.s_objects)
				if (!go.m_dead && go.m_name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
