// Stand-in for Unity's Resources and TextAsset (UnityEngine): text from files beside the assembly, placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (s_cache.TryGetValue((path, systemTypeInstance), out Object cached) && cached != null) return cached;
			Object found = Find(path, systemTypeInstance);
			if (found != null) s_cache[(path, systemTypeInstance)] = found;
			return found;
		}

		static Object Find(string path, Type type)
		{
			string full = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources", path);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, file + ".*") : new string[0];
			if (type.IsAssignableFrom(typeof(TextAsset)) && files.Length > 0)
				return new TextAsset { m_name = file, m_text = File.ReadAllText(files[0]) };
			if (type == typeof(TextAsset)) return null;
			// A missing path yields a placeholder object (or a component added to it) here, unlike
			// Unity, which returns null for an asset that does not exist.
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				Engine.s_makingAsset = true;
				GameObject go;
				try { go = new GameObject(file); }
				finally { Engine.s_makingAsset = false; }
				go.m_placeholder = 1;
				return type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			if (type.IsAbstract) return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.m_name = file;
			return asset;
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction { }

	public class TextAsset : Object
	{
		internal string m_text = "";
		public string text { get { return m_text; } }
	}
}
