// Stand-in for the game engine's scripting API (UnityEngine): RectTransform, the Transform of UI objects; anchoredPosition is the local x, y.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		[SerializeField] internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

		/// <summary>The local x, y (as with centred anchors and pivot), so it stays in step with position.</summary>
		public Vector2 anchoredPosition
		{
			get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
			set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
		}

		public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
		public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
	}
}
