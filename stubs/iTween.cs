// Stand-in for iTween: MoveTo and PunchPosition as a component on the moved object that runs on
// game time. The ease type is taken and not shaped: moves are linear.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuad, easeOutExpo }
	bool punch;
	Vector3 from, to, applied;
	float time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>A later tween of the same kind on the object replaces one under way.</summary>
	static iTween Begin(GameObject target, bool punch, float time)
	{
		var tween = target.components.OfType<iTween>().FirstOrDefault(t => t.punch == punch) ?? target.AddComponent<iTween>();
		tween.punch = punch;
		tween.time = time;
		tween.elapsed = 0;
		tween.from = target.transform.position;
		return tween;
	}

	/// <summary>Moves to "x" and "y" where given, over "time" seconds.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		var tween = Begin(target, false, Convert.ToSingle(args["time"]));
		var p = tween.from;
		tween.to = new Vector3(args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : p.x, args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : p.y, p.z);
	}

	/// <summary>Jolts the object by amount and brings it back over time.</summary>
	public static void PunchPosition(GameObject target, Vector3 amount, float time) => Begin(target, true, time).to = amount;

	void Update()
	{
		if (elapsed >= time)
			return;
		elapsed += Time.deltaTime;
		float k = Math.Min(1, elapsed / time);
		if (!punch)
		{
			transform.position = Vector3.Lerp(from, to, k);
			return;
		}
		var offset = to * (Mathf.Sin(k * 4 * MathF.PI) * (1 - k));
		transform.position += offset - applied;
		applied = offset;
	}
}
