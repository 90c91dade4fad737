/*
 * Stands in for the iTween tweening plug-in. It really tweens: each call adds an iTween component to
 * the target GameObject that waits "delay" seconds, then runs over "time" seconds (game time, or real
 * time with "ignoretimescale"), sends "onstart" and "oncomplete" by name (to "onstarttarget" /
 * "oncompletetarget", else its own GameObject, with "onstartparams" / "oncompleteparams"), and then
 * removes itself. A tween that starts stops the running tween of the same kind on its GameObject.
 * CameraFadeTo moves the alpha of the fade object made by CameraFadeAdd to "amount"; PunchRotation
 * rolls the object by a decaying swing of "amount" degrees and ends on the rotation it had.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { CameraFade, PunchRotation }

	static GameObject cameraFade;

	Kind kind;
	Hashtable args;
	float time = 1f;
	float delay;
	bool ignoreTimeScale;
	float runTime;
	bool started;
	bool stopped;

	float fromAlpha;
	float toAlpha;
	Vector3 punchAmount;
	Quaternion punchApplied = Quaternion.identity;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		for (var i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// Makes the full-screen fade object (a GUITexture showing the texture, transparent to start).
	public static GameObject CameraFadeAdd(Texture2D texture, int depth)
	{
		var obj = new GameObject("iTween Camera Fade");
		obj.transform.position = new Vector3(0.5f, 0.5f, depth);
		var guiTexture = obj.AddComponent<GUITexture>();
		guiTexture.texture = texture;
		var color = guiTexture.color;
		color.a = 0f;
		guiTexture.color = color;
		cameraFade = obj;
		return obj;
	}

	public static void CameraFadeTo(Hashtable args)
	{
		if (cameraFade != null)
		{
			Launch(cameraFade, Kind.CameraFade, args);
		}
	}

	public static void PunchRotation(GameObject target, Hashtable args)
	{
		Launch(target, Kind.PunchRotation, args);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args.Contains("time"))
		{
			tween.time = Convert.ToSingle(args["time"]);
		}
		if (args.Contains("delay"))
		{
			tween.delay = Convert.ToSingle(args["delay"]);
		}
		tween.ignoreTimeScale = args["ignoretimescale"] is bool ignore && ignore;
	}

	void Update()
	{
		if (stopped)
		{
			return;
		}
		runTime += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (runTime < delay)
		{
			return;
		}
		if (!started)
		{
			begin();
		}

		var t = time > 0f ? Math.Min((runTime - delay) / time, 1f) : 1f;
		apply(t);
		if (t >= 1f)
		{
			stopped = true;
			callback("oncomplete");
			Destroy(this);
		}
	}

	void begin()
	{
		started = true;
		foreach (var other in GetComponents<iTween>())
		{
			if (other != this && other.started && !other.stopped && other.kind == kind)
			{
				other.stopped = true;
				Destroy(other);
			}
		}

		if (kind == Kind.CameraFade)
		{
			fromAlpha = GetComponent<GUITexture>().color.a;
			toAlpha = Convert.ToSingle(args["amount"]);
		}
		else
		{
			punchAmount = (Vector3)args["amount"];
		}
		callback("onstart");
	}

	void apply(float t)
	{
		if (kind == Kind.CameraFade)
		{
			var guiTexture = GetComponent<GUITexture>();
			var color = guiTexture.color;
			color.a = fromAlpha + (toAlpha - fromAlpha) * t;
			guiTexture.color = color;
		}
		else
		{
			// A swing of three periods whose size falls linearly to nothing at the end.
			var swing = MathF.Sin(t * MathF.PI * 6f) * (1f - t);
			var offset = Quaternion.Euler(punchAmount * swing);
			transform.localRotation = transform.localRotation * Quaternion.Inverse(punchApplied) * offset;
			punchApplied = offset;
		}
	}

	void callback(string name)
	{
		if (!args.Contains(name))
		{
			return;
		}
		var target = args[name + "target"] as GameObject ?? gameObject;
		target.SendMessage((string)args[name], args[name + "params"], SendMessageOptions.DontRequireReceiver);
	}
}
