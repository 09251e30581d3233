// Stand-in for the game engine's scripting API (UnityEngine): Canvas and RenderMode, a plain UI holder.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		[SerializeField] internal RenderMode m_RenderMode;
		[SerializeField] internal Camera m_Camera;

		public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
		public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
	}
}
