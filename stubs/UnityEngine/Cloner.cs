// Stand-in for Unity's serialiser as far as the scripts rely on it: Instantiate copies the
// serialised fields of a hierarchy (references inside it pointing into the copy), and
// AddComponent fills serialisable fields as Unity's deserialiser does. Plain own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_engine = typeof(Object).Assembly;

		static IEnumerable<FieldInfo> AllFields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) yield return f;
		}

		static bool IsSerialized(FieldInfo f) =>
			(f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized;

		static bool IsSerializableClass(Type t) =>
			!t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
			&& !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
			&& t.Namespace != "System" && !t.IsAbstract;

		/// <summary>As Unity's deserialiser: the class's own constructor when it has one without parameters, else none.</summary>
		static object New(Type t) => t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);

		/// <summary>What AddComponent's deserialisation gives a fresh component's fields.</summary>
		internal static void FillSerializable(object target, int depth = 0)
		{
			if (depth > 7) return;
			Type stop = target is Component ? typeof(Component) : typeof(object);
			foreach (FieldInfo f in AllFields(target.GetType(), stop))
			{
				if (!IsSerialized(f) || f.GetValue(target) != null || f.DeclaringType.Assembly == s_engine) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (IsSerializableClass(t) && !t.IsValueType)
				{
					object value = New(t);
					FillSerializable(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		/// <summary>Copies src's fields into dst: serialised ones for scripts, all for the engine's own types.</summary>
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			Type stop = src is Component ? typeof(Behaviour).IsInstanceOfType(src) ? typeof(Behaviour) : typeof(Component) : typeof(Object);
			foreach (FieldInfo f in AllFields(src.GetType(), stop))
			{
				bool engine = f.DeclaringType.Assembly == s_engine;
				if (f.IsLiteral || f.IsStatic || (!engine && !IsSerialized(f))) continue;
				if (f.IsInitOnly && !engine) continue;
				object value = Convert(f.GetValue(src), map, engine);
				if (f.IsInitOnly && value is IList list && f.GetValue(dst) is IList own)
				{
					own.Clear();
					foreach (object o in list) own.Add(o);
				}
				else if (!f.IsInitOnly) f.SetValue(dst, value);
			}
		}

		static object Convert(object value, Dictionary<Object, Object> map, bool engine)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object clone) ? clone : o;
				case Delegate d: return engine ? Remap(d, map) : null;
				case string _: return value;
				case Array a:
					Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) copy.SetValue(Convert(a.GetValue(i), map, engine), i);
					return copy;
				case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList lc = (IList)Activator.CreateInstance(value.GetType());
					foreach (object x in l) lc.Add(Convert(x, map, engine));
					return lc;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Namespace == "UnityEngine") return value;
			if (IsSerializableClass(t) || t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = t.IsValueType ? value : New(t);
				CopyFields(value, copy, map);
				return copy;
			}
			// In this stub, a script field holding a non-serializable object (or, above, a
			// delegate) is set to null on the copy, whereas Unity's Instantiate leaves such
			// unserialized fields as the new object's constructor set them.
			return engine || t.IsValueType ? value : null;
		}

		static Delegate Remap(Delegate d, Dictionary<Object, Object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
			{
				Delegate p = part.Target is Object o && map.TryGetValue(o, out Object clone)
					? Delegate.CreateDelegate(part.GetType(), clone, part.Method) : part;
				result = Delegate.Combine(result, p);
			}
			return result;
		}
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays = false)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType());
				Serialization.CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = Engine.BuildDeferred(() =>
			{
				GameObject r = CopyHierarchy(source, null, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform))
						Serialization.CopyFields(c, pair.Value, map);
				r.name = source.name + "(Clone)";
				if (parent != null) r.transform.SetParent(parent, worldPositionStays);
				if (position.HasValue) r.transform.position = position.Value;
				if (rotation.HasValue) r.transform.rotation = rotation.Value;
				return r;
			});
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform.GetType()) { tag = src.tag, layer = src.layer };
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			if (src.transform is RectTransform rs && go.transform is RectTransform rd)
			{
				rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; rd.pivot = rs.pivot; rd.sizeDelta = rs.sizeDelta;
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children)
				CopyHierarchy(child.gameObject, go.transform, map);
			foreach (Component c in go.m_components)
				if (!(c is Transform)) Engine.ComponentAdded(c);
			return go;
		}
	}
}
