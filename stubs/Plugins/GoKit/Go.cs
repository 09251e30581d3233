// Stand-in for the GoKit tweening plug-in: Go.to moves a transform's position, or a
// RectTransform's anchoredPosition, to a target over a duration, one step each frame.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
	static Go runner;
	List<GoTween> tweens = new List<GoTween>();

	public static GoTween to(Transform target, float duration, GoTweenConfig config)
	{
		if (runner == null)
		{
			GameObject runnerGO = new GameObject("GoKit");
			DontDestroyOnLoad(runnerGO);
			runner = runnerGO.AddComponent<Go>();
		}
		GoTween tween = new GoTween(target, duration, config);
		runner.tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		for (int i = tweens.Count - 1; i >= 0; i--)
		{
			if (!tweens[i].update(Time.deltaTime))
				tweens.RemoveAt(i);
		}
	}
}

public class GoTween
{
	Transform target;
	float duration;
	float elapsed;
	GoTweenConfig config;
	Vector3 start;
	bool started;

	public GoTween(Transform target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	/// <summary>
	/// Advances the tween; false once it has finished or its target is gone.
	/// </summary>
	public bool update(float deltaTime)
	{
		if (target == null)
			return false;
		RectTransform rect = target as RectTransform;
		if (!started)
		{
			started = true;
			start = config.isAnchored ? (Vector3)rect.anchoredPosition : target.position;
		}
		elapsed = Mathf.Min(elapsed + deltaTime, duration);
		Vector3 end = config.isRelative ? start + config.end : config.end;
		Vector3 value = new Vector3(
			ease(elapsed, start.x, end.x - start.x),
			ease(elapsed, start.y, end.y - start.y),
			ease(elapsed, start.z, end.z - start.z));
		if (config.isAnchored)
			rect.anchoredPosition = value;
		else
			target.position = value;
		return elapsed < duration;
	}

	float ease(float t, float b, float c)
	{
		if (duration <= 0f)
			return b + c;
		if (config.easeType == GoEaseType.CircInOut)
			return GoEaseCircular.EaseInOut(t, b, c, duration);
		return b + c * t / duration;
	}
}

public class GoTweenConfig
{
	public Vector3 end;
	public bool isRelative;
	public bool isAnchored;
	public GoEaseType easeType = GoEaseType.Linear;

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
	{
		end = endValue;
		this.isRelative = isRelative;
		isAnchored = false;
		return this;
	}

	public GoTweenConfig anchoredPosition(Vector2 endValue, bool isRelative = false)
	{
		end = endValue;
		this.isRelative = isRelative;
		isAnchored = true;
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}
}

/// <summary>
/// GoKit's own GoEaseType offers many more curves, such as sine, quadratic and elastic ones, while
/// this stub knows only these two.
/// </summary>
public enum GoEaseType
{
	Linear,
	CircInOut
}
