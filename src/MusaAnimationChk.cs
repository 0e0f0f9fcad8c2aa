/*
 * Receives animation events from the Animator on its own object and turns them into Musa state. It
 * opens and closes the attack collider around each swing, toggles the cancelable flag that gates
 * new attacks, marks the damage window, and drives the skill's all-kill and finish. AttackHitOn
 * identifies the playing attack state by name hash to choose its trail, attackType and swing
 * sound.
 */
using UnityEngine;

public class MusaAnimationChk : MonoBehaviour {

	Animator _animator;

	public Musa _musa;
	int attackType;

	void Start()
	{
		_animator = gameObject.GetComponent<Animator>();

		if( null == _animator )
		{
			Debug.LogError("_animator == null");
		}

	}

	/// <summary>
	/// _isHit is cleared at the start of each swing so that AttackHitOff can tell whether this
	/// swing landed.
	/// </summary>
	void AttackStart()
	{
        _musa._isHit = false;
        _animator.SetBool("cancelable", false);
		_animator.SetInteger("selectAttack", -1);
	}

	void AttackCancelable()
	{
			_animator.SetBool("cancelable", true);
	}

	/// <summary>
	/// nameHash is compared with hashes of full state paths in layer 0's Attack sub-state machine.
	/// A state that matches none leaves id at -1, keeps the previous attackType and plays no swing
	/// sound, but the collider is still enabled.
	/// </summary>
	void AttackHitOn()
	{
		int attackClipName = _animator.GetCurrentAnimatorStateInfo(0).nameHash;
		
		
        int id = -1;

		if (Animator.StringToHash ("Attack.SwordAttack1") == attackClipName) {
			string tmpName = "Effect_Musa_Attack/guide_trail_S_attack_01";
			_musa.Attack_Guide_Trail( tmpName );
            attackType = 2;
            id = 1;
        } else if (Animator.StringToHash ("Attack.SwordAttack2") == attackClipName) {
			string name = "Effect_Musa_Attack/guide_trail_S_attack_02";
			_musa.Attack_Guide_Trail( name );
            attackType = 3;
            id = 2;
        } else if (Animator.StringToHash ("Attack.SwordAttack3") == attackClipName) {
			string name = "Effect_Musa_Attack/guide_trail_S_attack_03";
			_musa.Attack_Guide_Trail( name );
            attackType = 2;
            id = 3;
		} else if(Animator.StringToHash ("Attack.SwordAttack4") == attackClipName) {
			string name = "Effect_Musa_Attack/guide_trail_S_attack_04";
			_musa.Attack_Guide_Trail( name );
            attackType = 1;
            id = 4;
        } else if(Animator.StringToHash ("Attack.KickAttack1") == attackClipName) {
			string name = "Effect_Musa_Attack/guide_trail_K_attack_01";
			_musa.Attack_Guide_Trail( name );
            attackType = 0;
            id = 6;
        } else if(Animator.StringToHash ("Attack.KickAttack2") == attackClipName) {
			string name = "Effect_Musa_Attack/guide_trail_K_attack_02";
			_musa.Attack_Guide_Trail( name );
            attackType = -1;
            id = 7;
        } else if(Animator.StringToHash ("Attack.SwordAttack5") == attackClipName) {
			string name = "Effect_Musa_Attack/guide_trail_S_attack_05";
			_musa.Attack_Guide_Trail( name );
            attackType = 0;
            id = 5;
        } else if(Animator.StringToHash ("Attack.KickAttack3") == attackClipName) {
			string name = "Effect_Musa_Attack/guide_trail_K_attack_03";
			_musa.Attack_Guide_Trail( name );
			attackType = 3;
            id = 8;
        }

        if (id > 0)
        {
            // Plays one of the three swing sounds; the int overload excludes the upper bound.
            int soundID = Random.Range((int)SOUND_INDEX.SWING_1, (int)SOUND_INDEX.SWING_3 + 1);
            InGame_SoundManager.GetInst.PlaySound((SOUND_INDEX)soundID);
        }
        
        // Resets the miss status and opens the attack collider for this hit window.
        _musa.AttackMissStatus = 0;
		_musa._attackCollider.GetComponent<CapsuleCollider>().enabled = true;
	}
	
	void AttackHitOff()
	{
		// AttackMissStatus goes from 0 to 2 only if nothing changed it while the window was open.
		if(_musa.AttackMissStatus == 0)
			_musa.AttackMissStatus = 2;

		_musa._attackCollider.GetComponent<CapsuleCollider>().enabled = false;
		
		// The MISS text appears when no OnHit has run since AttackStart.
		if (false == _musa._isHit) //맞은상태가  아니고..방금 공격의 Hit가 꺼진 상태라면.. 공격 Miss임
		{
			_musa.setMissTextActive();
		}
	}

	void AttackEnd()
	{
		
	}

	/// <summary>
	/// While the hurt animation plays, attacks are blocked both by cancelable and by _isDamaged in
	/// AttackByTouch. The collider is closed in case the damage arrived mid-swing; DamagedEnd lifts
	/// both blocks.
	/// </summary>
	void DamagedStart()
	{
        _animator.SetBool("cancelable", false);
        _musa._isDamaged = true;
		_musa._attackCollider.GetComponent<CapsuleCollider>().enabled = false;
	}

	void DamagedEnd()
	{
        _animator.SetBool("cancelable", true);
        _musa._isDamaged = false;
	}
	/// <summary>
	/// Clears the dieChk that OnDie set, once the death state has begun.
	/// </summary>
	void DieStart()
	{
		_animator.SetBool("dieChk", false);
	}
	void DieEnd()
	{
	}

	void AttackSword()
	{
		Debug.Log ("AttackSword");
	}
	public Animator GetMusaAnimation()
	{
		return _animator;
	}
	/// <summary>
	/// Returns the value chosen by the last matched attack state in AttackHitOn, which stays 0
	/// until an attack matches.
	/// </summary>
	public int GetMusaAttackType()
	{
		return attackType;	
	}

	void EndMissText()
	{
		
	}

    void Skill1_Start()
    {
        _animator.SetBool("cancelable", true);
    }

    void Skill1_Shake_Cam_Step()
    {
    }

    /// <summary>
    /// The skill's kill moment: plays the skill particle and removes all enemies through Musa and
    /// MonsterManager.
    /// </summary>
    void Skill1_Down_AllKill()
    {
		_musa.PS_Skill_.Play(true);
        _musa.KIllAllEnemies();
    }

    /// <summary>
    /// Resets cancelable and skill1, then lets Musa clear UsingSkill_ and restore the light, which
    /// allows the next skill.
    /// </summary>
    void Skill1_Finish()
    {
		_animator.SetBool("cancelable", true);
		_animator.SetBool("skill1", false);
		_musa.FinishSkillEnd();
    }

}
