// Stand-in for Unity's Component and Behaviour (UnityEngine), written from their callers in src/.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject s_owner;
		internal GameObject m_go;
		internal bool m_pending;

		public Component() { m_go = s_owner; }

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.m_transform; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public Animation animation { get { return m_go.animation; } }
		public Renderer renderer { get { return m_go.renderer; } }
		public AudioSource audio { get { return m_go.audio; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }

		internal virtual void CopyFrom(Component src) { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour b) { if (value) Engine.Activate(b); else Engine.Deactivate(b); }
			}
		}
		internal override void CopyFrom(Component src) { m_enabled = ((Behaviour)src).m_enabled; }
	}
}
