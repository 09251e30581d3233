// Stand-in for the game engine's scripting API (UnityEngine.UI): Text, a label graphic.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField] internal string m_Text = "";

		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
	}
}
