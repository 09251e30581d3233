// Stand-in for the game engine's scripting API (UnityEngine): Animator, which records the state it is told to play.
namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		/// <summary>Stand-in only (not engine API): the state last passed to Play, or null.</summary>
		public string lastPlayedState { get; private set; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => lastPlayedState = stateName;
	}
}
