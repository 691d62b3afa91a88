// Stands in for UnityEngine.Debug: log lines go to standard output; debug drawing does nothing.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		static string mText(object m) { return m == null ? "Null" : m.ToString(); }

		public static void Log(object message) { Console.Out.WriteLine(mText(message)); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + mText(message)); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
