/*
 * Awake gives every clip in each configured pool its own AudioSource on a child object, indexes
 * the pools by type and applies the saved effects volume. OnEnable then subscribes to
 * DataController's volume event, so later changes reach every pool and both loop sources. An
 * engine clip is chosen with setCarEngineSound before startCarEngineSound, its pitch is set while
 * it runs, and fadeOutCarEngineVolume ends it. The brake loop is started and stopped on its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The race's sounds: one pool of effect sources per AudioType, the engine loop whose pitch
/// follows the RPM, and the brake squeal, all at the saved effects volume.
/// </summary>
public class SoundController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static SoundController _instance;
	public static SoundController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<SoundController>();
			return _instance;
		}
	}

	public AudioPool[] pool;

	public AudioSource engineSource;
	public AudioClip[] engineClips;
	public AudioSource brakeSource;

	/// <summary>
	/// When a type is listed in more than one pool, only the last pool is kept, because the indexer
	/// overwrites the earlier one.
	/// </summary>
	Dictionary<AudioType, AudioPool> audioList;

	void Awake()
	{
		audioList = new Dictionary<AudioType, AudioPool>();

		foreach (AudioPool pool in this.pool)
		{
			pool.length = pool.clips.Length;
			pool.sources = new AudioSource[pool.length];

			for (int counter = 0; counter < pool.length; counter++)
			{
				GameObject audioSourceObject = new GameObject { name = pool.clips[counter].name };
				audioSourceObject.transform.parent = transform;
				pool.sources[counter] = audioSourceObject.AddComponent<AudioSource>();
				pool.sources[counter].clip = pool.clips[counter];
			}
			audioList[pool.type] = pool;
		}

		// This call is needed once here, because the handler subscribed in OnEnable runs only on
		// later changes.
		sfxVolumeChanged(DataController.instance.sfxVolume);
	}

	void OnEnable()
	{
		DataController.sfxVolumeChanged += sfxVolumeChanged;
	}

	void OnDisable()
	{
		DataController.sfxVolumeChanged -= sfxVolumeChanged;
	}

	void sfxVolumeChanged(float newVolume)
	{
		foreach (AudioPool pool in audioList.Values)
		{
			pool.setVolume(newVolume);
		}
		engineSource.volume = newVolume;
		brakeSource.volume = newVolume;
	}

	public void playFromPool(AudioType audioType)
	{
		// A type with no pool throws KeyNotFoundException.
		audioList[audioType].play();
	}

	public void setCarEngineSound(int engineSoundID)
	{
		engineSource.clip = engineClips[engineSoundID];
	}

	public void startCarEngineSound()
	{
		// This cancels a fade that is still running, which would otherwise keep lowering this
		// volume and then stop the new loop.
		StopAllCoroutines();
		engineSource.volume = DataController.instance.sfxVolume;
		engineSource.loop = true;
		engineSource.Play();
	}

	public void setCarEngineSoundPitch(float pitch)
	{
		engineSource.pitch = pitch;
	}

	public void fadeOutCarEngineVolume()
	{
		StartCoroutine(fadeOutCarEngine());
	}

	/// <summary>
	/// Fades the engine to silence over half a second, then stops it.
	/// </summary>
	IEnumerator fadeOutCarEngine()
	{
		float startTime = Time.time;
		float startVolume = engineSource.volume;
		while (Time.time < startTime + 0.5f)
		{
			// The fade is linear: starting from 0.8, the volume is 0.4 after 0.25 s, and the
			// source stops once 0.5 s have passed.
			engineSource.volume = (1 - (Time.time - startTime) / 0.5f) * startVolume;
			yield return null;
		}
		engineSource.Stop();
	}

	public void startBrakeSound()
	{
		brakeSource.loop = true;
		brakeSource.Play();
	}

	public void endBrakeSound()
	{
		brakeSource.Stop();
	}
}
