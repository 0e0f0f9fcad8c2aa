/*
 * Shows a formatted number, waits one second, then tweens the object for 0.5 seconds along a
 * curved path through its current position and each added position, reports the stored value to
 * the callback and destroys itself. Positions must be added before that second ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ScoreNumberUI : MonoBehaviour
{
	private Animation		_ani;
	public	UILabel			_label;
	private int				_value;
	public CallbackRunScore RunScore;
	private List<Vector3>	_listPos = new List<Vector3>();
	
	void Start () 
	{
		_ani = gameObject.GetComponent<Animation>();
		if(_ani == null)
		{
			Debug.Log("Animation Null!!");
		}
	}
	
	public void Set(int value, CallbackRunScore func)
	{
		_value = value;
		// Formats with group separators, e.g. 12345 becomes "12,345" and 0 becomes "0". The string
		// overload leaves _value unchanged, so the callback reports the last int set, or 0.
		Set(string.Format("{0:#,###0}",value),func);
	}
	
	public void Set (string value, CallbackRunScore func)
	{
		_label.text = value;
		RunScore = func;
		// After a second the number moves along the added positions, then reports the value and
		// destroys itself.
		StartCoroutine(StartEffect());
	}
	
	IEnumerator StartEffect()
	{
		yield return new WaitForSeconds(1.0f);
		DoEffect();
	}
	
	void OnDoneEffect()
	{
		RunScore(_value);
		Destroy(gameObject);
	}
	
	public void AddTransPosition(Vector3 pos)
	{
		_listPos.Add(pos);
	}
	
	public void DoEffect()
	{
		// Slot 0 holds the start position, so two added points give a three-point path.
		Vector3[] array = new Vector3[_listPos.Count + 1];
		array[0] = transform.localPosition;
		for(int i = 0 ; i < _listPos.Count ; i++)
		{
			array[i+1] = _listPos[i];
		}
		
		HOTween.To(transform,0.5f,new TweenParms().Prop("localPosition",new Holoville.HOTween.Plugins.PlugVector3Path(array,EaseType.Linear,true,PathType.Curved)).OnComplete(OnDoneEffect));
	}
}
