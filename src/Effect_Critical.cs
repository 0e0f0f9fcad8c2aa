/*
 * Scales an object from StartSize_ to EndSize_ over Shrink_Sec_ seconds, then destroys it through
 * NGUI's helper when IsNGUI_ is set and Unity's Destroy otherwise.
 */
using UnityEngine;

public class Effect_Critical : MonoBehaviour {
	 public bool IsNGUI_ = false;
	 public Vector3 StartSize_ = Vector3.one;
	 public Vector3 EndSize_ = Vector3.one;
	 public float Shrink_Sec_ = 1.0f;

	// Use this for initialization
	void Start () 
	{
		gameObject.transform.localScale = StartSize_;

		TweenScale tween = TweenScale.Begin(gameObject, Shrink_Sec_, EndSize_);
		tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "FinishShrink";
	}
	
	void FinishShrink()
	{
		if(IsNGUI_ == true)
			NGUITools.Destroy(gameObject);
		else
			Destroy(gameObject);
	}
}
