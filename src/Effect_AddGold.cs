/*
 * Floats a gold label 300 local units upward over UpSec_ seconds with an NGUI position tween, then
 * destroys it from the tween's finish callback.
 */
using UnityEngine;

public class Effect_AddGold : MonoBehaviour {

	public UILabel Label_AddGold_ = null;
	public float UpSec_ = 1.5f; 

	void Start ()
	{
		Vector3 _UpPos = transform.localPosition;
		_UpPos.y += 300;
		TweenPosition _Tween =TweenPosition.Begin(gameObject, UpSec_, _UpPos);
        _Tween.eventReceiver = this.gameObject;
        _Tween.callWhenFinished = "OnFinishUp";
	}

	void OnFinishUp()
	{
		NGUITools.Destroy(gameObject);
	}
}
