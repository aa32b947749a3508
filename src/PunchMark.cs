/*
 * Plays a brief punch mark: Init flips it at random, grows it to 1.5 times over 0.2 s, then
 * destroys it.
 */
using UnityEngine;

public class PunchMark : MonoBehaviour {
	const float tweenTime = 0.2f;

	void Start () 
	{

	}
	
	public void Init()
	{
		// The int overload of Random.Range excludes 2, so -1 and 1 are equally likely, and the 1.5
		// scale keeps the sign.
		transform.localScale = new Vector3(Random.Range(0, 2) == 0 ? 1 : -1, 1, 1);

		iTween.ScaleTo(gameObject, iTween.Hash("time", tweenTime, "islocal", true, "easeType", iTween.EaseType.easeInBack, "scale", transform.localScale * 1.5f, "oncompletetarget", gameObject,"oncomplete", "TweenFinish"));
	}

	void Update () 
	{
		
	}

	void TweenFinish()
	{
		Destroy(gameObject);
	}
}
