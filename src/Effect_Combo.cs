/*
 * Shows a combo label that starts at FirstSize_ scale at height 200, shrinks to normal size, then
 * rises 100 units while fading out, and finally destroys itself. SetInit must be called before
 * Start runs, because Start copies Text_ into the label only once.
 */
using UnityEngine;
using System.Collections;

public class Effect_Combo : MonoBehaviour {

	public float StartYPos_ = 100.0f;
	public float SizeDownSec_ = 1.0f;
	public float UpSec_ = 2.0f;
	public float FirstSize_ = 5.0f;
	public float DisappearSec_ = 1.0f;
	public float DestorySec_ = 3.0f;

	private string Text_ = string.Empty;


	void Start ()
	{
		Vector3 _StartPos = gameObject.transform.localPosition;
		_StartPos.y = 200.0f;
		transform.localPosition = _StartPos;
		transform.localScale = new Vector3(FirstSize_, FirstSize_, 1.0f);

		UILabel _Label = GetComponent<UILabel>();
		_Label.text = Text_;

		TweenScale _Tween =TweenScale.Begin(gameObject, SizeDownSec_, new Vector3(1.0f, 1.0f, 1.0f));
		_Tween.method = UITweener.Method.EaseInOut;
        _Tween.eventReceiver = this.gameObject;
        // Each stage starts the next by naming a method that the tween sends to this object when
        // it finishes.
        _Tween.callWhenFinished = "OnFinishSizeDown";
	}

	public void SetInit(string text)
	{
		Text_ = text;
	}

	void OnFinishSizeDown()
	{
		Vector3 _EndPos = transform.localPosition;
		_EndPos.y += 100;
		TweenPosition _Tween =TweenPosition.Begin(gameObject, UpSec_, _EndPos);
        _Tween.eventReceiver = this.gameObject;
        _Tween.callWhenFinished = "OnFinishUp";

		// The fade runs alongside the rise, but destruction waits only for the rise, so a fade
		// longer than UpSec_ is cut short.
		TweenAlpha.Begin(gameObject, DisappearSec_, 0 );
	}

	void OnFinishUp()
	{
		NGUITools.Destroy(gameObject);
	}

	IEnumerator DestroyAfter(float sec)
    {
        yield return new WaitForSeconds(sec);
        OnFinishUp();		
    }
}
