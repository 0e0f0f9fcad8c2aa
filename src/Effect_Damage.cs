/*
 * Moves a damage label by the offset MovePos_ from its local position over Sec_ seconds, then
 * destroys it when the tween reports that it has finished.
 */
using UnityEngine;

public class Effect_Damage : MonoBehaviour {

	public UILabel Label_Damage_ = null;
	public Vector3 MovePos_ = Vector3.zero;
	public float Sec_ = 1.0f;	

	// Use this for initialization
	void Start () 
	{
		Vector3 _LocalPos = transform.localPosition;		
		Vector3 _EndPos = _LocalPos + MovePos_;

		TweenPosition _Tween =TweenPosition.Begin(gameObject, Sec_, _EndPos);
        _Tween.eventReceiver = this.gameObject;
        _Tween.callWhenFinished = "FinishMove";
	}
	
	void FinishMove()
	{
		NGUITools.Destroy(gameObject);
	}
}
