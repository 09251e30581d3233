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

		int m_Mask;

		public int value { get => m_Mask; set => m_Mask = value; }

		public static implicit operator int(LayerMask mask) => mask.m_Mask;
		public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

		/// <summary>The layer number for a name, or -1 when there is no such layer.</summary>
		public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);

		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
