// Stands in for the Android device seen through UnityEngine.AndroidJavaClass/AndroidJavaObject/AndroidJNI:
// every call is recorded in AndroidStandIn.Calls and logged; the answers are those of a plain phone
// (connected = EngineHost.Online, locale "en"/"US", SDK 26, empty ids).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidStandIn
	{
		public static readonly List<string> Calls = new List<string>();
		internal static readonly List<string> pJniNames = new List<string>();

		public static void Reset()
		{
			Calls.Clear();
			pJniNames.Clear();
		}

		internal static void mRecord(string call)
		{
			Calls.Add(call);
			Debug.Log("Android: " + call);
		}

		internal static string mArgs(object[] args)
		{
			if (args == null) return "";
			string[] s = new string[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				s[i] = args[i] is AndroidJavaObject o ? o.pDesc : args[i] is string t ? "\"" + t + "\"" : Convert.ToString(args[i]);
			}
			return string.Join(", ", s);
		}

		// what the phone answers to a call or a static field
		internal static object mAnswer(string member, Type type, string desc, AndroidJavaObject self)
		{
			if (type == typeof(bool)) return member == "mIsConnected" ? EngineHost.Online : false;
			if (type == typeof(string))
			{
				switch (member)
				{
					case "mGetLocaleLanguageCode": return "en";
					case "mGetLocaleCountryCode": return "US";
					case "ACTION_SEND": return "android.intent.action.SEND";
					case "EXTRA_STREAM": return "android.intent.extra.STREAM";
					case "EXTRA_TEXT": return "android.intent.extra.TEXT";
					case "EXTRA_SUBJECT": return "android.intent.extra.SUBJECT";
					default: return "";
				}
			}
			if (type == typeof(AndroidJavaObject))
			{
				// Intent setters answer the intent itself
				if (self != null && !(self is AndroidJavaClass)) return self;
				return new AndroidJavaObject(desc, true);
			}
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string pDesc;

		internal AndroidJavaObject(string desc, bool handle) { pDesc = desc; }

		public AndroidJavaObject(string className, params object[] args)
		{
			pDesc = className;
			AndroidStandIn.mRecord("new " + className + "(" + AndroidStandIn.mArgs(args) + ")");
		}

		string mCall(string name, object[] args)
		{
			string c = pDesc + "." + name + "(" + AndroidStandIn.mArgs(args) + ")";
			AndroidStandIn.mRecord(c);
			return c;
		}

		public void Call(string methodName, params object[] args) { mCall(methodName, args); }

		public T Call<T>(string methodName, params object[] args) =>
			(T)AndroidStandIn.mAnswer(methodName, typeof(T), mCall(methodName, args), this);

		public void CallStatic(string methodName, params object[] args) { mCall(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) =>
			(T)AndroidStandIn.mAnswer(methodName, typeof(T), mCall(methodName, args), null);

		/// <summary>
		/// Frees nothing, unlike Unity, where Dispose releases the Java reference the object holds.
		/// </summary>
		public void Dispose() { }

		public T GetStatic<T>(string fieldName)
		{
			string f = pDesc + "." + fieldName;
			AndroidStandIn.mRecord(f);
			return (T)AndroidStandIn.mAnswer(fieldName, typeof(T), f, null);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// No Java class is looked up or recorded, so an unknown name gives no error, unlike Unity,
		/// which throws.
		/// </summary>
		public AndroidJavaClass(string className) : base(className, true) { }
	}

	public static class AndroidJNI
	{
		static IntPtr mId(string name)
		{
			AndroidStandIn.pJniNames.Add(name);
			return new IntPtr(AndroidStandIn.pJniNames.Count);
		}

		static string mName(IntPtr id)
		{
			int i = (int)id - 1;
			return i >= 0 && i < AndroidStandIn.pJniNames.Count ? AndroidStandIn.pJniNames[i] : "?";
		}

		public static IntPtr FindClass(string name)
		{
			AndroidStandIn.mRecord("JNI.FindClass(" + name + ")");
			return mId(name);
		}

		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
		{
			AndroidStandIn.mRecord("JNI.GetStaticFieldID(" + mName(clazz) + ", " + name + ", " + sig + ")");
			return mId(name);
		}

		public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID)
		{
			string f = mName(fieldID);
			AndroidStandIn.mRecord("JNI.GetStaticIntField(" + mName(clazz) + ", " + f + ")");
			// A fixed answer: 26 for a field named SDK_INT and 0 for any other, whatever the
			// class, where Unity reads the real static field.
			return f == "SDK_INT" ? 26 : 0;
		}

		public static void DeleteLocalRef(IntPtr obj)
		{
			// Frees nothing, unlike Unity, which releases the local reference.
			AndroidStandIn.mRecord("JNI.DeleteLocalRef(" + mName(obj) + ")");
		}
	}
}
