// Stand-in for the game engine's scripting API (UnityEngine): AudioClip, a named sound of some length (no samples are kept).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>Host-facing: a clip with a name and a length in seconds (0 = endless for isPlaying purposes).</summary>
		public AudioClip(string name = "", float length = 0f)
		{
			this.name = name;
			this.length = length;
			frequency = 44100;
			channels = 1;
			samples = (int)(length * frequency);
		}

		public float length { get; private set; }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
	}
}
