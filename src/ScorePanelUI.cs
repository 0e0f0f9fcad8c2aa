/*
 * Keeps a running score total, shows it with group separators and plays the attached animation on
 * each change.
 */
using UnityEngine;

public class ScorePanelUI : MonoBehaviour
{
	private Animation		_ani;
	public	UILabel			_label;
	private int				_score = 0;
	
	void Start () 
	{
		_ani = gameObject.GetComponent<Animation>();
		if(_ani == null)
		{
			Debug.Log("Animation Null!!");
		}
		
		Set(string.Format("{0:#,###0}",_score));
	}
	
	/// <summary>
	/// Negative values lower the total, and each call replays the animation.
	/// </summary>
	public void Add(int value)
	{
		_score += value;
		Set(string.Format("{0:#,###0}",_score));
	}
	
	public void Set (string value)
	{
		_ani.Play();
		_label.text = value;
	}
	
	public int getScore()
	{
		return _score;
	}
}
