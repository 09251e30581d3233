// Stand-in for the game engine's scripting API (UnityEngine.UI): Text, a label graphic.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField] internal string m_Text = "";
		[SerializeField] internal Font m_Font;
		[SerializeField] internal int m_FontSize = 14;

		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		public Font font { get => m_Font; set => m_Font = value; }
		public int fontSize { get => m_FontSize; set => m_FontSize = value; }
	}
}
