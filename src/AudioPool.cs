using System;
using UnityEngine;

/// <summary>
/// The clips of one sound type, each on its own source, played in turn so a repeated sound does
/// not cut off the one before.
/// </summary>
[Serializable]
public class AudioPool
{
	public AudioType type;
	public AudioClip[] clips;
	[NonSerialized] public AudioSource[] sources;
	[NonSerialized] public int length;
	private int next;

	public void play()
	{
		sources[next].Play();
		next = (next + 1) % length;
	}

	public void setVolume(float volume)
	{
		for (int i = 0; i < length; i++)
		{
			sources[i].volume = volume;
		}
	}
}
