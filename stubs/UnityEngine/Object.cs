// Stand-in for Unity's Object (UnityEngine), written from its callers in src/.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal string m_name = "";
		internal bool m_dead;

		public string name
		{
			get { return this is Component c ? c.m_go.m_name : m_name; }
			set { if (this is Component c) c.m_go.m_name = value; else m_name = value; }
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }
		public static void Destroy(Object obj) { if (obj != null) Engine.s_destroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) { if (obj != null) Engine.Kill(obj); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.Live(type)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(Engine.Live(type));
			Object[] typed = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(typed);
			return typed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.m_dead, bn = b is null || b.m_dead;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && m_dead; }
		public override int GetHashCode() { return base.GetHashCode(); }
		internal Object Copy() { Object o = (Object)MemberwiseClone(); o.m_dead = false; return o; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}
}
