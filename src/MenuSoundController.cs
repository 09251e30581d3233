/*
 * Plays menu and mini-game music on two fixed sources, and plays sound effects from pools of
 * per-clip sources looked up by AudioType. Awake keeps the first instance across scene loads and
 * destroys any later copy. Start builds one child AudioSource per clip, then applies the saved
 * volumes from DataController, so playFromPool works only after Start has filled audioList. Volume
 * changes arrive through DataController events, subscribed in OnEnable and removed in OnDisable,
 * and the static start/stop helpers all act on instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuSoundController : MonoBehaviour {

	public AudioSource menuMusicSource;

	public AudioSource miniGameMusicSource;

	public AudioPool[] pool;

	Dictionary<AudioType, AudioPool> audioList;

	public static MenuSoundController instance;

	void Awake()
	{
		// A second copy, such as one created when its scene loads again, destroys itself so that
		// only the first object and its sources remain.
		if (instance != null)
			DestroyObject(gameObject);

		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	/// <summary>
	/// Fades linearly over one second, setting volume to (1 - elapsed) * startVolume. With a start
	/// volume of 0.8, the volume is 0.6 at 0.25 s. The source is then stopped.
	/// </summary>
	IEnumerator fadeOutMiniGameMusic()
	{
		float startTime = Time.time;
		float startVolume = MenuSoundController.instance.miniGameMusicSource.volume;

		while(Time.time < startTime + 1)
		{
			float lerpTime = (Time.time - startTime) / 1f;
			MenuSoundController.instance.miniGameMusicSource.volume = (1 - lerpTime) * startVolume;
			yield return new WaitForEndOfFrame();
		}
		MenuSoundController.instance.miniGameMusicSource.Stop();
	}

	public void musicVolumeChanged(float newVolume)
	{
		menuMusicSource.volume = newVolume;
		miniGameMusicSource.volume = newVolume;
	}

	void OnDisable()
	{
		DataController.sfxVolumeChanged -= this.sfxVolumeChanged;
		DataController.musicVolumeChanged -= this.musicVolumeChanged;
	}

	void OnEnable()
	{
		DataController.sfxVolumeChanged += this.sfxVolumeChanged;
		DataController.musicVolumeChanged += this.musicVolumeChanged;
	}

	public void playFromPool(AudioType audioType)
	{
		// audioList is built in Start, so this lookup throws for any AudioType that has no
		// configured pool.
		audioList[audioType].play();
	}

	public void sfxVolumeChanged(float newVolume)
	{
		foreach (KeyValuePair<AudioType, AudioPool> pair in audioList)
		{
			pair.Value.setVolume(newVolume);
		}
	}

	void Start()
	{
		DontDestroyOnLoad(gameObject);

		audioList = new Dictionary <AudioType, AudioPool>();

		foreach (AudioPool pool in this.pool)
		{
			pool.length = pool.clips.Length;
			pool.sources = new AudioSource[pool.length];

			for (int counter = 0; counter < pool.length; counter ++)
			{
				AudioClip clip = pool.clips[counter];
				GameObject audioSourceObject = new GameObject{ name = clip.name };
				audioSourceObject.transform.parent = transform;
				audioSourceObject.AddComponent<AudioSource>();
				audioSourceObject.GetComponent<AudioSource>().clip = clip;
				audioSourceObject.GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
				pool.sources[counter] = audioSourceObject.GetComponent<AudioSource>();		
			}
			// If two pools share a type, the later one replaces the earlier one here.
			audioList[pool.type] = pool;

		}

		// The saved volumes are applied only now, because sfxVolumeChanged reaches sources through
		// audioList.
		musicVolumeChanged(DataController.instance.musicVolume);
		sfxVolumeChanged(DataController.instance.sfxVolume);
	}

	public static void startMenuMusic()
	{
		instance.menuMusicSource.Play();
	}

	public static void startMiniGameMusic()
	{
		// The fade coroutine leaves the volume near zero, so a running fade is stopped and the saved
		// volume is restored before each play.
		instance.StopAllCoroutines();
		instance.miniGameMusicSource.volume = DataController.instance.musicVolume;
		instance.miniGameMusicSource.Play();
	}

	public static void stopMenuMusic()
	{
		instance.menuMusicSource.Stop();
	}

	public static void stopMiniGameMusic(bool shouldFade)
	{
		// The fade runs on instance, so the StopAllCoroutines call in startMiniGameMusic can
		// cancel it.
		if (shouldFade)
			instance.StartCoroutine(instance.fadeOutMiniGameMusic());

		else 
			instance.miniGameMusicSource.Stop();
	}
}
