// Stand-in for the game engine's scripting API (UnityEngine.UI): Graphic and MaskableGraphic, the base of drawable UI elements.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultMaterial;

		[SerializeField] internal Material m_Material;
		[SerializeField] internal Color m_Color = Color.white;

		public static Material defaultGraphicMaterial => s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });

		public virtual Color color { get => m_Color; set => m_Color = value; }

		/// <summary>The assigned material, or the default UI material when none is.</summary>
		public virtual Material material { get => m_Material ?? defaultMaterial; set => m_Material = value; }
		public virtual Material defaultMaterial => defaultGraphicMaterial;
		public RectTransform rectTransform => transform as RectTransform;

		/// <summary>Fills the vertex list of the element (nothing is drawn in the stand-in, so nothing calls it).</summary>
		protected virtual void OnFillVBO(List<UIVertex> vbo) { }
	}

	public abstract class MaskableGraphic : Graphic { }
}
