// The engine's part: small helpers the scene builders use to make what a scene file would hold.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
	public static GameObject obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	public static T add<T>(string name, Transform parent = null) where T : Component
	{
		return obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// A user-interface object: a RectTransform under the parent.
	/// </summary>
	public static RectTransform ui(string name, Transform parent = null)
	{
		return obj(name, parent).AddComponent<RectTransform>();
	}

	public static GameObject inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static AudioClip clip(string name, float length)
	{
		return new AudioClip(name, length);
	}

	public static AudioPool pool(AudioType type, int clips)
	{
		AudioPool pool = new AudioPool { type = type, clips = new AudioClip[clips] };
		for (int i = 0; i < clips; i++)
			pool.clips[i] = clip(type.ToString().ToLowerInvariant() + i, 0.5f);
		return pool;
	}

	/// <summary>
	/// Fills each public field of the component that is still empty the way a scene's wiring
	/// would: a GameObject or component field gets a child object of that name (a user-interface
	/// one under a RectTransform), and a plain serializable record gets a new one, filled the same
	/// way. Fields the builder (or the engine, for records) set already keep their value, though a record's own empty fields are filled; arrays and lists are left alone.
	/// </summary>
	public static T fill<T>(T component) where T : Component
	{
		fillFields(component, component.transform);
		return component;
	}

	/// <summary>
	/// Fills a plain record's empty fields as fill does, with its objects under the parent.
	/// </summary>
	public static T fillRecord<T>(T record, Transform parent)
	{
		fillFields(record, parent);
		return record;
	}

	static void fillFields(object target, Transform parent)
	{
		bool isUI = parent is RectTransform;
		for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				object value = field.GetValue(target);
				Type fieldType = field.FieldType;
				bool isRecord = fieldType.IsClass && fieldType.IsDefined(typeof(SerializableAttribute), false) && fieldType.GetConstructor(Type.EmptyTypes) != null && !fieldType.IsArray && !(value is System.Collections.IList);
				if (value != null && !(value is UnityEngine.Object && !(UnityEngine.Object)value))
				{
					// The engine gives a component's record fields empty records; they are filled too.
					if (isRecord && !(value is UnityEngine.Object))
						fillFields(value, parent);
					continue;
				}
				if (fieldType == typeof(GameObject))
				{
					field.SetValue(target, isUI ? ui(field.Name, parent).gameObject : obj(field.Name, parent));
				}
				else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
				{
					GameObject child = obj(field.Name, parent);
					if (isUI || typeof(RectTransform).IsAssignableFrom(fieldType) || typeof(UnityEngine.UI.Graphic).IsAssignableFrom(fieldType))
						child.AddComponent<RectTransform>();
					field.SetValue(target, typeof(Transform).IsAssignableFrom(fieldType) ? child.transform : child.AddComponent(fieldType));
				}
				else if (isRecord)
				{
					object record = Activator.CreateInstance(fieldType);
					fillFields(record, parent);
					field.SetValue(target, record);
				}
			}
		}
	}
}
