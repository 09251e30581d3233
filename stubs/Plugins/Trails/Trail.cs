// Stand-in for the trails plug-in (PigeonCoopToolkit): a trail that only remembers whether it emits.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class Trail : MonoBehaviour
	{
		public bool Emit;
	}
}
