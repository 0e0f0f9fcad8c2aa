/*
 * Shakes the camera it sits on. SetShakeAmount saves the resting position only when no shake is
 * running, so calls that overlap keep the first saved position. Update jitters the camera until
 * the time runs out, then puts it back.
 */
using UnityEngine;

// 메인 카메라에 붙어서 shake 시간 동안 카메라를 흔든 뒤 제자리로 돌려놓음
public class CameraShake : MonoBehaviour
{
	public float shake;
	public float shakeAmount;

	private Vector3 OriginalPos_;

	public void SetShakeAmount( float amount, float time )
	{
		if(shake <= 0.0f)
			OriginalPos_ = transform.localPosition;

		shakeAmount = amount;
		shake = time;
	}

	void Update()
	{
		if(shake <= 0.0f) return;

		shake -= Time.deltaTime;
		if(shake > 0.0f)
			transform.localPosition = OriginalPos_ + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f) * shakeAmount;
		else
			transform.localPosition = OriginalPos_;
	}
}
