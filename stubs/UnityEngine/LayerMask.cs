// Stand-in for the game engine's scripting API (UnityEngine): LayerMask, with the built-in layers and the game's own layers from 8 up.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		static readonly string[] s_Names =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"AI_BACK", "AI_FRONT", "AI_LEFT", "AI_RIGHT", "EXTRA_TIME", "Tiles", "Garage", "FLAG",
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
		};

		/// <summary>The layer number for a name, or -1 when there is no such layer.</summary>
		public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
	}
}
