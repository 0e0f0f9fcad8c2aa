/*
 * Shows a damage number on a TextMesh that grows, shrinks back, then glides upward and destroys
 * itself. Start records the starting size and a target point upDist above the spawn position, and
 * Update advances through three phases kept in nEffectStatus.
 */
using UnityEngine;

public class DamageText : MonoBehaviour {

	private float fontSizeMin;
	public float upDist = 1.0f;
	public float fontSize = 0.3f;
	public float fontSizeMax = 0.5f;
	public float fontEffectSpeed = 0.1f;
	public float nDamage = 0;
	
	private TextMesh tm;
	private Vector3 targetPos;
	private int nEffectStatus;

	void Start () {

		 
		this.fontSizeMin = this.fontSize;
		tm = transform.GetComponent<TextMesh>();
		tm.text = nDamage.ToString();

		targetPos = new Vector3(transform.position.x, transform.position.y + upDist, transform.position.z);

		nEffectStatus = 0;

	}
	
	// Update is called once per frame
	void Update () {

		if( nEffectStatus == 0 ) {
			transform.localScale = transform.localScale + new Vector3( fontEffectSpeed, fontEffectSpeed, 0.0f );
			// Comparing with >= rather than == lets the phase end even when the float steps
			// overshoot fontSizeMax.
			if( transform.localScale.x >= fontSizeMax) nEffectStatus = 1; 
		}
		else if( nEffectStatus == 1 ) {
			transform.localScale = transform.localScale - new Vector3( fontEffectSpeed, fontEffectSpeed, 0.0f );
			if( transform.localScale.x <= fontSizeMin) nEffectStatus = 2;
		}
		else if(nEffectStatus == 2) {
			transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 10.0f);
			// A Lerp toward the target by a fraction each frame keeps approaching without reaching
			// it, so this distance threshold is what ends the effect.
			if( Vector3.Distance(transform.position, targetPos) < 0.02 ) Destroy(gameObject);
		}
	}
}
