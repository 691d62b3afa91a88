// Stands in for UnityEngine.Resources and TextAsset: assets the host registered under a path, else a
// TextAsset read from EngineHost.ResourcesRoot/<path>.bytes or .txt, else null.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

		static string mKey(string path) { return path.Replace('\\', '/'); }

		internal static void mRegister(string path, Object asset) { sAssets[mKey(path)] = asset; }
		internal static void mReset() { sAssets.Clear(); }

		public static Object Load(string path)
		{
			string k = mKey(path);
			Object o;
			if (sAssets.TryGetValue(k, out o) && o != null) return o;
			foreach (string ext in new[] { ".bytes", ".txt" })
			{
				string f = Path.Combine(EngineHost.ResourcesRoot, k + ext);
				if (!File.Exists(f)) continue;
				TextAsset t = new TextAsset(File.ReadAllBytes(f));
				t.name = Path.GetFileName(k);
				sAssets[k] = t;
				return t;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] mBytes;

		internal TextAsset(byte[] aBytes) { mBytes = aBytes; }

		public byte[] bytes { get { return (byte[])mBytes.Clone(); } }
	}
}
