// Stand-in for the iTween tweening library: MoveTo moves the object a little each frame, then sends the oncomplete message.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private bool moving;
	private Vector3 from;
	private Vector3 to;
	private float duration;
	private float elapsed;
	private GameObject completeTarget;
	private string completeMessage;

	// Puts the (idle) tween component on the object ahead of its first tween.
	public static void Init(GameObject target)
	{
		Get(target);
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int n = 0; n + 1 < args.Length; n += 2)
		{
			table[args[n]] = args[n + 1];
		}
		return table;
	}

	// args: "position" (Vector3), "time" (seconds), "oncomplete" (method name), "oncompletetarget" (default: target).
	// A new MoveTo on the same object replaces the running one.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Get(target);
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.elapsed = 0f;
		tween.completeTarget = args["oncompletetarget"] as GameObject ?? target;
		tween.completeMessage = args["oncomplete"] as string;
		tween.moving = true;
	}

	private static iTween Get(GameObject target)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
		{
			tween = target.AddComponent<iTween>();
		}
		return tween;
	}

	void Update()
	{
		if (!moving)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
		transform.position = Vector3.Lerp(from, to, t);
		if (t >= 1f)
		{
			moving = false;
			if (completeMessage != null && completeTarget != null)
			{
				completeTarget.SendMessage(completeMessage);
			}
		}
	}
}
