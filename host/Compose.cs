// Scene-building helpers: what the editor's scene files would hold, made in code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static readonly Assembly s_engine = typeof(GameObject).Assembly;

		/// <summary>
		/// Gives every serialised reference field of the scripts on go (and below) that the
		/// composer left empty a placeholder: a child object named after the field for a
		/// GameObject or an engine component, a named blank asset for a clip, sprite or texture.
		/// The scripts' own components are never made here: the composer places and wires those.
		/// </summary>
		public static void Fill(GameObject go)
		{
			foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>(true).Where(s => s.GetType().Assembly != s_engine).ToArray())
				FillFields(script, script.transform);
		}

		static void FillFields(object target, Transform owner)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != s_engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly) continue;
					object value = f.GetValue(target);
					if (value is UnityEngine.Object o && o) continue;
					if (value == null || value is UnityEngine.Object)
					{
						UnityEngine.Object made = Placeholder(f.FieldType, f.Name, owner);
						if (made != null) f.SetValue(target, made);
					}
					else if (f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.Assembly != s_engine)
						FillFields(value, owner);
				}
		}

		static string FieldName(string field) => field.StartsWith("m_") ? field.Substring(2) : field;

		static UnityEngine.Object Placeholder(Type type, string field, Transform owner)
		{
			string name = FieldName(field);
			if (type == typeof(GameObject)) return Make(name, owner);
			if (type.Assembly != s_engine || type.IsAbstract) return null;
			if (type == typeof(Transform) || type == typeof(RectTransform)) return Make(name, owner, type).transform;
			if (typeof(Component).IsAssignableFrom(type)) return Make(name, owner).AddComponent(type);
			if (type.GetConstructor(Type.EmptyTypes) != null)
			{
				var asset = (UnityEngine.Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}
			return null;
		}

		/// <summary>A prefab: built outside the scene, so nothing runs on it until it is instantiated.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			return Engine.BuildAsset(() =>
			{
				GameObject go = Make(name);
				build(go);
				return go;
			});
		}

		/// <summary>A child UI object (a RectTransform) with a Button whose onClick calls handler: what the scene's button holds.</summary>
		public static UnityEngine.UI.Button Button(string name, Transform parent, UnityEngine.Events.UnityAction handler)
		{
			var button = Make(name, parent, typeof(RectTransform)).AddComponent<UnityEngine.UI.Button>();
			if (handler != null) button.onClick.AddListener(handler);
			return button;
		}
	}
}
