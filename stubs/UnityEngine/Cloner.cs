// Stands in for Unity's Instantiate: clones a GameObject hierarchy with its components and their serialized
// fields. References into the source hierarchy are remapped to the clone; arrays, lists, structs and
// [Serializable] classes are deep-copied; other Unity objects (assets, outside objects) stay shared.
// Game scripts copy what Unity serializes (public or [SerializeField], not readonly/[NonSerialized]);
// the engine stand-in's own components copy all their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		struct Plan { internal FieldInfo Field; }

		static readonly Dictionary<Type, Plan[]> sPlans = new Dictionary<Type, Plan[]>();
		static readonly Dictionary<Type, bool> sPlain = new Dictionary<Type, bool>();
		static readonly Assembly sEngine = typeof(Object).Assembly;

		internal static Object mInstantiate(Object original)
		{
			GameObject lSrc = original as GameObject;
			if (lSrc == null && original is Component) lSrc = ((Component)original).mGameObject;
			if (lSrc == null) return original.mCloneAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> lSrcComps = new List<Component>();
			GameObject lRoot = mCloneNode(lSrc.mTransform, map, lSrcComps);
			foreach (Component c in lSrcComps) mCopyFields(c, (Component)map[c], map);
			lRoot.name = lSrc.name + "(Clone)";
			Engine.mStartClone(lRoot);
			return map[original];
		}

		static GameObject mCloneNode(Transform aSrc, Dictionary<Object, Object> map, List<Component> aSrcComps)
		{
			GameObject s = aSrc.mGameObject;
			GameObject d = new GameObject(s.name, false);
			d.tag = s.tag;
			d.layer = s.layer;
			d.mActiveSelf = s.mActiveSelf;
			map[s] = d;
			foreach (Component c in s.mComponents)
			{
				Component n;
				if (c is Transform)
				{
					Transform t = new Transform();
					t.mLocalPosition = aSrc.mLocalPosition;
					t.mLocalRotation = aSrc.mLocalRotation;
					t.mLocalScale = aSrc.mLocalScale;
					n = t;
				}
				else
				{
					n = (Component)Activator.CreateInstance(c.GetType(), true);
					aSrcComps.Add(c);
				}
				if (c is Behaviour) ((Behaviour)n).mEnabled = ((Behaviour)c).mEnabled;
				map[c] = n;
				Engine.mAttach(d, n);
			}
			foreach (Transform ch in aSrc.mChildren)
			{
				GameObject dc = mCloneNode(ch, map, aSrcComps);
				dc.mTransform.mParent = d.mTransform;
				d.mTransform.mChildren.Add(dc.mTransform);
			}
			return d;
		}

		static void mCopyFields(object aSrc, object aDst, Dictionary<Object, Object> map)
		{
			foreach (Plan p in mGetPlan(aSrc.GetType()))
				p.Field.SetValue(aDst, mCopyValue(p.Field.GetValue(aSrc), map, 0));
		}

		static Plan[] mGetPlan(Type t)
		{
			Plan[] r;
			if (sPlans.TryGetValue(t, out r)) return r;
			List<Plan> l = new List<Plan>();
			const BindingFlags cF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(Component)
				&& x != typeof(Behaviour) && x != typeof(MonoBehaviour); x = x.BaseType)
			{
				bool lAll = x.Assembly == sEngine;
				foreach (FieldInfo f in x.GetFields(cF))
				{
					if (!lAll)
					{
						if (f.IsInitOnly || f.IsNotSerialized) continue;
						if (!f.IsPublic && !mHasAttr(f, "SerializeField")) continue;
						if (!mSerializable(f.FieldType)) continue;
					}
					l.Add(new Plan { Field = f });
				}
			}
			r = l.ToArray();
			sPlans[t] = r;
			return r;
		}

		static bool mHasAttr(FieldInfo f, string aName)
		{
			foreach (CustomAttributeData a in f.CustomAttributes) if (a.AttributeType.Name == aName) return true;
			return false;
		}

		static bool mUserSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}

		// What Unity's serializer would store for a game script's field.
		static bool mSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Nested collections such as int[][] or List<List<int>> count as serializable here
			// because only the element type is checked in turn, whereas Unity's serializer skips
			// them.
			if (t.IsArray) return t.GetArrayRank() == 1 && mSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return mSerializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Assembly == sEngine) return true;
			return mUserSerializable(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static bool mIsPlain(Type t)
		{
			bool r;
			if (sPlain.TryGetValue(t, out r)) return r;
			r = true;
			if (!t.IsPrimitive && !t.IsEnum)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.FieldType.IsValueType || (f.FieldType != t && !mIsPlain(f.FieldType))) { r = false; break; }
			sPlain[t] = r;
			return r;
		}

		static object mCopyValue(object v, Dictionary<Object, Object> map, int aDepth)
		{
			// A null reference stays null in the clone, whereas Unity's serializer gives a null
			// field of a serializable class a new default instance.
			if (v == null) return null;
			Object uo = v as Object;
			if ((object)uo != null)
			{
				Object m;
				return map.TryGetValue(uo, out m) ? m : uo;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (aDepth > 10) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Type et = t.GetElementType();
				Array n = Array.CreateInstance(et, a.Length);
				if (et.IsValueType && mIsPlain(et)) Array.Copy(a, n, a.Length);
				else for (int i = 0; i < a.Length; i++) n.SetValue(mCopyValue(a.GetValue(i), map, aDepth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(mCopyValue(e, map, aDepth + 1));
				return n;
			}
			if (t.IsValueType)
			{
				if (mIsPlain(t)) return v;
				foreach (Plan p in mGetPlan(t)) p.Field.SetValue(v, mCopyValue(p.Field.GetValue(v), map, aDepth + 1));
				return v;
			}
			// The copy is built from the value's runtime type, so a derived instance stays
			// derived, whereas Unity's serializer, without SerializeReference, rebuilds the
			// field's declared type.
			if (mUserSerializable(t) && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n;
				try { n = Activator.CreateInstance(t, true); }
				catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
				foreach (Plan p in mGetPlan(t)) p.Field.SetValue(n, mCopyValue(p.Field.GetValue(v), map, aDepth + 1));
				return n;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
				return Activator.CreateInstance(t, v);
			return v;
		}
	}
}
