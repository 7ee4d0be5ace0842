// Stand-in for the iTween plug-in: ValueTo tweens a value over frames and sends onstart, onupdate and
// oncomplete to the target object; easeOutCubic is its easing function.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Hashtable args;
	private float elapsed;
	private bool running = true;
	private bool begun;

	public static void ValueTo(GameObject target, Hashtable args)
	{
		target.AddComponent<iTween>().args = args;
	}

	private float arg(string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	private void send(string key, object value)
	{
		if (args.ContainsKey(key)) gameObject.SendMessage((string)args[key], value);
	}

	public virtual void Update()
	{
		if (!running) return;
		elapsed += Time.deltaTime;
		float delay = arg("delay", 0);
		if (elapsed < delay) return;
		if (!begun) { begun = true; send("onstart", null); }
		float t = Mathf.Clamp01((elapsed - delay) / arg("time", 1));
		float from = arg("from", 0), to = arg("to", 1);
		string ease = args.ContainsKey("easetype") ? (string)args["easetype"] : string.Empty;
		// Without an easetype, or with any name but these two, the value moves linearly; real
		// iTween defaults to easeOutExpo and knows many more curves.
		float value = ease == "easeOutElastic" ? easeOutElastic(from, to, t) : ease == "easeOutQuad" ? easeOutQuad(from, to, t) : from + (to - from) * t;
		send("onupdate", value);
		if (t < 1) return;
		running = false;
		send("oncomplete", null);
	}

	public static float easeOutQuad(float start, float end, float value)
	{
		return start - (end - start) * value * (value - 2);
	}

	public static float easeOutCubic(float start, float end, float value)
	{
		value--;
		return start + (end - start) * (value * value * value + 1);
	}

	public static float easeOutElastic(float start, float end, float value)
	{
		if (value <= 0 || value >= 1) return value <= 0 ? start : end;
		double period = 0.3;
		return (float)(start + (end - start) * (1 + Math.Pow(2, -10 * value) * Math.Sin((value - period / 4) * 2 * Math.PI / period)));
	}
}
