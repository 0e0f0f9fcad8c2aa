/*
 * Handles the player's attack trigger. When it touches an object tagged Monster, it spawns a hit
 * particle near the contact and rolls damage from the player's PW_ plus an optional critical
 * bonus. It stores that total in the player's CurrentPower_, shows a floating damage label on the
 * NGUI layer, and passes the total to the monster's OnAttacked.
 */
using UnityEngine;

public class AttackCollider : MonoBehaviour {
	
	public Camera MainCamera_;
	public Camera NGUICamera_;
	public Transform GameRoot_;
    public Transform NGUIGameRoot_;
    public Musa _player;
	public GameObject Pref_hitEffect;
	public GameObject Pref_DamageEffect_;
	public GameObject Pref_DamageEffect_Cri_;

    private void OnTriggerEnter( Collider collision)
    {
        if (collision.gameObject.tag == "Monster")
        {
            // The x is the point on the monster's bounds nearest this collider. The y is a random
            // height from 0.2 to 0.9, since int Range excludes 10. The z is flattened to 0.
            Vector3 point = new Vector3(collision.ClosestPointOnBounds(transform.position).x, Random.Range(2, 10) / 10.0f, 0.0f);
            Show_Hit_Effect(point);
            // Int Range excludes its max, so PW_ + 1 makes the roll cover 80% to 100% of PW_
            // inclusive; e.g. PW_ 100 gives 80 to 100.
            int power = Random.Range((int)(_player.PW_ * 0.8), _player.PW_ + 1);
            double critialRate = Random.Range(0.0f, 100.0f);
            double baseCriPer = BaseSingleton<PlayerManager>.Instance.GetCurStat((int)StatIndex.Critial);
            // The Critial stat is divided by 100 before being compared with a roll from 0 to 100;
            // e.g. a stat of 500 becomes 5, so rolls of 5 or less are critical. A critical adds
            // half the rolled power by integer division, e.g. 91 adds 45.
            baseCriPer = baseCriPer / 100.0;
            int criPower = 0;
            if (critialRate <= baseCriPer)
            {
                criPower = power / 2;
            }
            _player.CurrentPower_ = power + criPower;
            Show_Damage_Effet(point, _player.CurrentPower_, criPower);
            // The monster object needs a Monster component, and it receives the total including
            // any critical bonus.
            collision.gameObject.GetComponent<Monster>().OnAttacked(_player.CurrentPower_);
        }
    }
    
	private void Show_Hit_Effect( Vector3 point)
	{
        GameObject pEffectObj = Instantiate(Pref_hitEffect, point, Quaternion.identity) as GameObject;
        pEffectObj.transform.parent = GameRoot_;
        ParticleSystem ps = pEffectObj.GetComponent<ParticleSystem>();
        if (null != ps)
        {
            // The particle copies this collider's rotation, then turns 90 degrees about its own up
            // axis.
            ps.transform.rotation = this.gameObject.transform.rotation;
            ps.transform.Rotate(Vector3.up, 90.0f);
            ps.Play(true);
        }

        // The spawned effect is removed one second later.
        Destroy(ps.gameObject, 1.0f);
	}

    private void Show_Damage_Effet(Vector3 point, int damage, int cridamage)
    {
        GameObject pEffectObj = null;
        // A non-zero critical bonus selects the critical label prefab instead of the normal one.
        if (cridamage > 0)
        {
            pEffectObj = NGUITools.AddChild(NGUIGameRoot_.gameObject, Pref_DamageEffect_Cri_);
        }
        else
        {
            pEffectObj = NGUITools.AddChild(NGUIGameRoot_.gameObject, Pref_DamageEffect_);
        }
        Effect_Damage damage_effect = pEffectObj.GetComponent<Effect_Damage>();
        damage_effect.Label_Damage_.text = ConstFunctions.GetStringWith3Dot(damage);
        pEffectObj.transform.parent = NGUIGameRoot_.transform;
        // The world hit point goes through viewport space from the main camera to the NGUI camera
        // so the label sits over the hit on screen. The y is then fixed at -0.1, so every label
        // appears at the same height.
        Vector3 pos = MainCamera_.WorldToViewportPoint(point);
        Vector3 pos2 = NGUICamera_.ViewportToWorldPoint(pos);
        pos2.y = -0.1f;
        pEffectObj.transform.position = pos2;
    }

}
