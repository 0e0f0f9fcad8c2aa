/*
 * Calls Musa_.AttackSkill when a touch starts on this object; the EasyTouch handler is added in
 * Start and removed in OnDestroy.
 */
using UnityEngine;

public class Skill_Touch : MonoBehaviour
{
	public Musa Musa_;

	void Start()
	{
		LinkEasyTouch();
	}

	void OnDestroy()
	{
		UnLinkEasyTouch();
	}

	void LinkEasyTouch()
	{
		EasyTouch.On_TouchStart += OnTouch; //스킬 버튼 터치 하면
	}

	void UnLinkEasyTouch()
	{
		EasyTouch.On_TouchStart -= OnTouch;
	}

	void OnTouch(Gesture gesture)
	{
		if(gesture.pickObject == gameObject )
		{
			Musa_.AttackSkill();
		}
	}

}
