// Stand-in for the iTween tween plug-in: only ScaleTo with the arguments that PunchMark passes
// ("scale", "time", "easeType" easeInBack, "oncomplete", "oncompletetarget").
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInBack }

	Hashtable args;
	Vector3 from;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.from = target.transform.localScale;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float time = (float)args["time"];
		// The frame nearest the end finishes the tween, so that summing deltaTime adds no frame.
		float t = elapsed + Time.deltaTime / 2 > time ? 1 : elapsed / time;
		const float c = 1.70158f;
		transform.localScale = from + ((Vector3)args["scale"] - from) * (t * t * ((c + 1) * t - c));
		if (t >= 1)
		{
			Destroy(this);
			((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
