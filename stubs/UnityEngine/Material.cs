// Stand-in for the game engine's scripting API (UnityEngine): Material, a shader plus named property values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader m_Shader;
		Dictionary<int, object> m_Values = new Dictionary<int, object>();

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			m_Values = new Dictionary<int, object>(source.m_Values);
			name = source.name;
		}

		/// <summary>Defaults to Shader.Find("Diffuse").</summary>
		public Shader shader
		{
			get => m_Shader ?? (m_Shader = Shader.Find("Diffuse"));
			set => m_Shader = value;
		}

		/// <summary>The "_Color" property (white until set).</summary>
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		T Get<T>(int id, T fallback) => m_Values.TryGetValue(id, out object v) && v is T t ? t : fallback;

		/// <summary>
		/// Only the int-id overload exists here; Unity also has SetFloat(string, float) and
		/// GetFloat, which this stub lacks.
		/// </summary>
		public void SetFloat(int nameID, float value) => m_Values[nameID] = value;
		public void SetColor(string propertyName, Color value) => m_Values[Shader.PropertyToID(propertyName)] = value;
		public Color GetColor(string propertyName) => Get(Shader.PropertyToID(propertyName), Color.white);

		internal override Object CloneAsset() => new Material(this);
	}
}
