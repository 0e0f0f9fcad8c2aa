/*
 * Drives the player character. Start reads HP and power from PlayerManager, then either starts
 * play or shows the tutorial. Touches on empty space become attacks that face the touched half of
 * the screen, gated by the Animator's cancelable flag. MusaAnimationChk calls back for guide
 * trails, misses, the skill kill and the skill end, while DefaultCollider calls OnDamaged, which
 * lowers HP, updates the HP bar and low-HP overlay, and calls OnDie at zero. Combo_ counts landed
 * hits and resets on damage or a miss, while maxCombo keeps the peak.
 */
using UnityEngine;
using System.Collections;

public class Musa : MonoBehaviour {
	
	public GameObject NGUIEffectRoot_;
	public Camera NGUICamera_;
	public Camera MainCamera_;
	public CameraShake CameraShake_;

	public Animation SkillAni_;

	/// <summary>
	/// Every trigger, bool and integer parameter set below goes through this Animator, which Start
	/// looks up in the children.
	/// </summary>
	Animator _animator;
	
	public bool UsingSkill_;
	public bool _isDamaged;
	public bool _isHit;
    bool _isDie;
    
    public bool IgnoreCollision { get; set; }
    public bool _isLive = true;
    
	public GameObject gameResult;
	
	public GameObject _defaultCollider;
	public GameObject _attackCollider;

	bool _isRight;
	Transform tr;

	/// <summary>
	/// MusaAnimationChk sets this to 0 when a hit window opens, and to 2 when the window closes if
	/// it is still 0.
	/// </summary>
	public int AttackMissStatus;

	public Transform invincibleTr;
	ParticleSystem invinciblePs;

	public Transform guideTrailTr;
	public float GuideTrailPosX = -0.3f;
	public float GuideTrailPosY = 0.8f;
	
	public float kickPos1 = 0.5f;
	public float kickPos2 = 0.5f;
	public float kickPos3 = 0.5f;
	
	public UISprite fsHpBar;
	public UILabel lbHp;
	/// <summary>
	/// HP at Start, used as the denominator for the HP bar fill.
	/// </summary>
	int InitHP_;
	
	public UITexture textureDamaged;
	UIMgrInGame uimgr;
	
    public Material invincibleMaterial;
    
	public GameObject vanhelsingModel;
	Texture blackTexture;
	Texture invincibleTexture;
	Shader invincibleShader;
	Shader defaultShader;
	
	public int Combo_;
	public int maxCombo;
	public GameObject Prefab_TouchEffect_;
	public GameObject Prefab_EffectCombo_;
	public GameObject Prefab_CriEffect_;
	public GameObject Prefab_SkillEffect_;

	/// <summary>
	/// Seconds left after death before the result screen appears; it counts down only while
	/// gameResult is inactive.
	/// </summary>
	float _DieAnimationTimer;

	public ParticleSystem PS_Skill_;

	// 이펙트 등록은 이곳에 해주세요네..
	public MonsterManager MonsterManager_;

    // 소지중인 스텟지표 들
    public int HP_;                 //체력
	public int PW_;                 //공격력
    public int CurrentPower_;       //치명타까지 계산한 공격력
    public bool IgnoreCollision_;
    public int Defense_;            //방어력
    public int CriRate_;            //크리티컬확률
    public int SkillUpSpeed_; //스킬증가속도

    private void MakeCombo()
    {
        // The combo popup only appears from the tenth consecutive hit onward.
        if (Combo_ >= ConstValues.ComboStartCount_)
        {
            GameObject go = NGUITools.AddChild(this.NGUIEffectRoot_, Prefab_EffectCombo_);
            Effect_Combo EC = go.GetComponent<Effect_Combo>();
            // [06ff00] is an NGUI color tag that colors the count green.
            EC.SetInit(string.Format("Combo [06ff00]{0}", Combo_));
        }
        
    }
     
    void Start()
    {
        uimgr = GameObject.Find("UIMgrInGame").GetComponent<UIMgrInGame>();

        // An Animator that is already set is frozen at speed 0. Otherwise the child Animator is
        // found and runs at normal speed.
        if (_animator != null)
        {
            _animator.speed = 0;
        }
        else
        {
            _animator = gameObject.GetComponentInChildren<Animator>();
            _animator.speed = 1;
        }

        if (null != _defaultCollider)
        {
            _defaultCollider.SetActive(true);
        }

		HP_ = BaseSingleton<PlayerManager>.Instance.GetCurStat((int)StatIndex.Health);
		InitHP_ = HP_;
		lbHp.text = HP_.ToString();
		PW_ = BaseSingleton<PlayerManager>.Instance.GetCurStat((int)StatIndex.Power);
		IgnoreCollision = false;

		Combo_ = 0;
		maxCombo = 0;

		// Shaders and textures for the flash in invincibleShine are looked up once here.
		invincibleShader = Shader.Find("MatCap/Vertex/Textured Add");
		defaultShader = Shader.Find("Diffuse");
		blackTexture = Resources.Load ("Black_Texture") as Texture;
		invincibleTexture = Resources.Load ("Skull_Hit") as Texture;

		_DieAnimationTimer = 3.0f;
		// The static touch event is unsubscribed in OnDestroy, so a destroyed player no longer
		// receives touches.
		EasyTouch.On_TouchStart += OnTouch;

		//初期ダイアログ表示の確認
		if(PlayerPrefs.GetInt(ConstValues.TUTORIAL_SHOW_) == ConstValues.TRUE)
		{
			// Once the tutorial flag is set, play starts and monsters spawn at once. On the first
			// run only the tutorial is shown and the flag is saved; this branch does not start
			// monster generation.
			uimgr.PlayGame();
			MonsterManager_.startMonsterGen();
		}
		else
		{
			uimgr.ShowTutorial();
			PlayerPrefs.SetInt(ConstValues.TUTORIAL_SHOW_, ConstValues.TRUE);
		}
	}

	void OnDestroy()
	{
		EasyTouch.On_TouchStart -= OnTouch;
	}

	// 필드 터치 (집은 오브젝트가 없을 때)는 그 위치로 공격. 스킬 버튼은 Skill_Touch가 받음
	void OnTouch(Gesture gesture)
	{
		if(gesture.pickObject == null)
			AttackByTouch(gesture.position);
	}
	
	/// <summary>
	/// Nothing runs while the pointer is over an NGUI object or while the game is paused. While the
	/// player is alive, the invincibility particle moves halfway toward invincibleTr each frame.
	/// After death, the heartbeat stops and the result screen is shown once _DieAnimationTimer
	/// reaches zero.
	/// </summary>
	void Update () {
		
		if( UICamera.hoveredObject != null )
		{
			return;
		}
		if( !BaseSingleton<PlayerManager>.Instance.GameRunning_ )
		{
			return;
		}
		if( true == _isLive )
		{
			if( null != invinciblePs && invinciblePs.isPlaying )
			{
				invinciblePs.transform.position = Vector3.Lerp( invinciblePs.transform.position, invincibleTr.position, 0.5f );
			}
			
		}
		else
		{
			InGame_SoundManager.GetInst.OnOffHeartBeat(false);
			if( false == gameResult.activeSelf )
			{
				_DieAnimationTimer -= Time.deltaTime;
				if(  0.0f >= _DieAnimationTimer )
				{
					gameResult.SetActive( true );

				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Only when the Animator reports cancelable does this fire attackChk2 and pick selectAttack 0,
	/// 1 or 2, since int Range excludes 3. Callers change facing only when it returns true.
	/// </summary>
	bool IsCanAttack()
	{
		if(_animator.GetBool("cancelable") == true)
		{
            _animator.SetTrigger("attackChk2");
            int attackDir = Random.Range(0, 3);
            _animator.SetInteger("selectAttack", attackDir);
            return true;
		}
        return false;
	}

	/// <summary>
	/// The body collider is disabled so that no further damage arrives. The stage score overwrites
	/// the high score only when it is strictly greater.
	/// </summary>
	public void OnDie()
	{
        InGame_SoundManager.GetInst.PlaySound(SOUND_INDEX.MUSA_DIE);
        _isDie = true;
		_animator.SetBool("dieChk", _isDie);
        _isLive = false;
        _defaultCollider.SetActive(false);
        // 최고 점수를 넘었으면 저장
        if (BaseSingleton<PlayerManager>.Instance.GetScore() > BaseSingleton<PlayerManager>.Instance.HighScore_)
            BaseSingleton<PlayerManager>.Instance.SaveHighScore(BaseSingleton<PlayerManager>.Instance.GetScore());
	}
	
	/// <summary>
	/// Counts a landed hit: raises Combo_ and maxCombo and shows the combo popup. It sets
	/// cancelable so the next attack can start at once, and sets _isHit, which AttackHitOff checks
	/// to decide on a miss. It also requests a 0.2 camera shake.
	/// </summary>
	public void OnHit()
	{
		Combo_ += 1;

        if (Combo_ > maxCombo)
        {
            maxCombo = Combo_;
        }

        MakeCombo();
        _animator.SetBool("cancelable", true);
        _isHit = true;
        SetCameraShake(0.2f);
	}

    public void OnDamaged(int damage)
    {
        Combo_ = 0;
		//공격 콜리더 비활성화하기 위해..
		if( _attackCollider.GetComponent<CapsuleCollider>().enabled == true )
		{
			_attackCollider.GetComponent<CapsuleCollider>().enabled = false;
		}

        HP_ -= damage;

        // The label is clamped at 0, but HP_ itself can go negative.
        lbHp.text = (HP_ <= 0 ? 0 : HP_).ToString();

        // At zero or below, the death path replaces the hurt animation. Otherwise selectDamaged
        // picks 0 or 1.
        if (HP_ <= 0)
        {
            OnDie();
        }
        else
        {
            InGame_SoundManager.GetInst.PlaySound(SOUND_INDEX.MUSA_DAMAGED);
            _animator.SetTrigger("damagedChk");
            int selectAni = Random.Range(0, 2);
            _animator.SetInteger("selectDamaged", selectAni);
        }

        // Fill uses float division, e.g. 30 of 200 HP gives 0.15, which is below the 0.2
        // threshold. The shader flash runs on every hit, including a fatal one.
        fsHpBar.fillAmount = ((float)HP_ / (float)InitHP_);
		InvincibleEffect();

		// Below 20% remaining HP the heartbeat and red overlay start; the overlay's pulse starts
		// once, so further hits do not stack another.
		if(fsHpBar.fillAmount < 0.2)
        {
            InGame_SoundManager.GetInst.OnOffHeartBeat(true);
			if(textureDamaged.enabled == false)
				StartCoroutine(damageTextureAlpha(3.0f));
			textureDamaged.enabled = true;
		}
    }
	/// <summary>
	/// Pulses the overlay alpha between 0 and 1 in steps of 0.03 per frame and reverses at each
	/// end, so one swing takes about 34 frames. The loop keeps running while the fill is 0 or more
	/// and ends only when negative HP makes the fill negative.
	/// </summary>
	IEnumerator damageTextureAlpha(float _timer)
	{
		bool bDown = true;
		textureDamaged.alpha = 1.0f;
		while(fsHpBar.fillAmount >= 0){
			if(bDown == true && textureDamaged.alpha <= 0){
				bDown = false;
			}else if(bDown == false && textureDamaged.alpha >= 1 ){
				bDown = true;
			}
			
			if(bDown == true){
				textureDamaged.alpha -=0.03f;
			}else{
				textureDamaged.alpha +=0.03f;
			}
			yield return null;
		}
	}
	
	
	/// <summary>
	/// Loads a trail prefab from Resources by name and appends _R or _L by facing, except for the
	/// third kick, which has only one version. The trail is parented under guideTrailTr and placed
	/// at world (0,1,0). It is then offset by name: two right sword trails move -1 on z, kicks are
	/// lowered by kickPos1 to kickPos3, and sword attack 4 shifts one unit toward the facing side.
	/// It is removed after one second.
	/// </summary>
	public void Attack_Guide_Trail( string name )
	{
		if (name.CompareTo ("Effect_Musa_Attack/guide_trail_K_attack_03") != 0) {
			if (_isRight) {
				name += "_R";
			} else {
				name += "_L";
			}
		}
        // A resource name that is not found is written to the log.
        GameObject obj = Resources.Load<GameObject>(name);
        if (obj == null)
        {
            Debug.Log(name);
        }
		Object pref = Instantiate (obj);
		GameObject go = null;
		if( pref is GameObject )
			go = pref as GameObject;
		
		
		if( null != go )
		{
            go.transform.parent = guideTrailTr;

			go.transform.position = new Vector3( 0.0f, 1.0f, 0.0f);

			// CompareTo == 0 is exact equality, so these names must include the suffix. The
			// Contains checks below match either suffix.
			if(name.CompareTo("Effect_Musa_Attack/guide_trail_S_attack_02_R") == 0 || name.CompareTo ("Effect_Musa_Attack/guide_trail_S_attack_04_R") == 0){
				go.transform.position += new Vector3( 0f,0f, -1.0f);
			}
			if( name.Contains( "Effect_Musa_Attack/guide_trail_K_attack_01" ) == true )
			{
				go.transform.position -= new Vector3( 0.0f,kickPos1, 0.0f );
			}
			if( name.Contains( "Effect_Musa_Attack/guide_trail_K_attack_02" ) == true )
			{
				go.transform.position -= new Vector3( 0.0f,kickPos2, 0.0f );
			}
			
			if( name.Contains( "Effect_Musa_Attack/guide_trail_K_attack_03" ) == true )
			{
				go.transform.position -= new Vector3( 0.0f,kickPos3, 0.0f );
			}
			if( name.Contains( "Effect_Musa_Attack/guide_trail_S_attack_04" ) == true )
			{
				go.transform.position += new Vector3( _isRight ? 1.0f : -1.0f, 0.0f, 0.0f );
			}
		}
		Destroy (go, 1.0f);
	}
	void InvincibleEffect()
	{
		StartCoroutine ("invincibleShine");
	}
	/// <summary>
	/// For three seconds this swaps the model to the additive MatCap shader, with a black base
	/// texture and Skull_Hit as the matcap, and sets the textures again each frame. It then
	/// restores Diffuse. Each hit starts a separate copy, so with overlapping hits the first copy
	/// to finish restores the default shader.
	/// </summary>
	IEnumerator invincibleShine (){
		float timerMax = 3.0f;
		
		float timer = 0.0f;
		vanhelsingModel.renderer.material.shader = invincibleShader;
		while (timer < timerMax) {
			timer += Time.deltaTime;
			vanhelsingModel.renderer.material.SetTexture("_MainTex",blackTexture);
			vanhelsingModel.renderer.material.SetTexture("_MatCap",invincibleTexture);
			yield return null;
		}
		
		vanhelsingModel.renderer.material.shader = defaultShader;
	}
	/// <summary>
	/// Spawns the generic guide trail as a child of the player, rotated 180 degrees about z, plus
	/// 180 about y when facing right. It is then offset by GuideTrailPosX, mirrored by facing, and
	/// by GuideTrailPosY, and removed after one second.
	/// </summary>
	public void Guide_Trail()
	{
		string name = "Effect/guide_trail";
		GameObject obj = Resources.Load<GameObject>( name );
		Object pref = Instantiate (obj);
        GameObject go = null;
		if( pref is GameObject )
            go = pref as GameObject;

		if( null != go )
		{
            go.transform.parent = this.gameObject.transform;

			if( _isRight )
			{
				go.transform.rotation = Quaternion.Euler( 0.0f, 180f, 180.0f );
			}
			else
			{
				go.transform.rotation = Quaternion.Euler( 0.0f, 0.0f, 180.0f );
			}

			Vector3 pos = go.transform.position;
			pos.x += _isRight ? this.GuideTrailPosX : -this.GuideTrailPosX;
			pos.y += this.GuideTrailPosY;
			go.transform.position = pos;
			
		}
		Destroy (go, 1.0f);
	}

    public void AttackByTouch(Vector2 pos)
    {
        //쌍칼충 중이나 데미지 받는 모션, 스킬 사용중일때는 공격 못하도록.
        if (_isDamaged) return;
        if (UsingSkill_) return;
        if (false == _isLive) return;
        if (false == BaseSingleton<PlayerManager>.Instance.GameRunning_) return;
        
        // Screen.width / 2 uses integer division before the float conversion, e.g. 1081 gives 540.
        float ScreenHalf = Screen.width / 2;

        Vector3 touchV3 = MainCamera_.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
        touchV3.z = 0;
		// The touch effect appears at the touch's world point with z set to 0, even when the
		// attack is then refused.
		Instantiate(Prefab_TouchEffect_, touchV3, Quaternion.identity);

        // The left half, including the midline, faces -z and clears _isRight; the right half faces
        // +z. Facing changes only if IsCanAttack accepted the attack.
        if (pos.x <= ScreenHalf)
        {
            if (true == IsCanAttack())
            {
                _isRight = false;
				transform.forward = new Vector3(0.0f,0.0f, -1.0f);
            }

        }
        else
        {
            if (true == IsCanAttack())
            {
                _isRight = true;
				transform.forward = new Vector3(0.0f,0.0f, 1.0f);
            }

        }

    }

    /// <summary>
    /// Needs no skill in progress, a running game, a living player and a full skill gauge. UseSkill
    /// empties the gauge and raises the next capacity before RefreshSkillButton runs. UsingSkill_
    /// stays true, blocking touch attacks, until FinishSkillEnd restores it from the Skill1_Finish
    /// animation event.
    /// </summary>
    public void AttackSkill()
    {
        if (UsingSkill_) return;
        if (false == BaseSingleton<PlayerManager>.Instance.GameRunning_) return;
        if (false == _isLive) return;
        if (false == BaseSingleton<PlayerManager>.Instance.IsCanUseSkill()) return;


        uimgr.Set_Light_Intense_To_Zero();
        InGame_SoundManager.GetInst.PlaySound(SOUND_INDEX.SKILL);

        BaseSingleton<PlayerManager>.Instance.UseSkill();
        uimgr.RefreshSkillButton();

        UsingSkill_ = true;

        _animator.Play("Skill1", -1);

        SkillAni_.Play();

        GameObject effectObj = NGUITools.AddChild(NGUIEffectRoot_, Prefab_SkillEffect_);
        effectObj.transform.parent = NGUIEffectRoot_.transform;
        // The skill banner sits 200 units above the NGUI effect root's origin.
        effectObj.transform.localPosition = new Vector3(0.0f, 200.0f, 0.0f);
    }

    /// <summary>
    /// Called from the Skill1_Down_AllKill animation event.
    /// </summary>
    public void KIllAllEnemies()
    {
        MonsterManager_.DestroyAllEnemies();
    }

	public void FinishSkillEnd()
	{
		UsingSkill_ = false;
		uimgr.Recover_Light_Intense();
	}


    /// <summary>
    /// Resets the combo and spawns the combo prefab in world space at the player's position with a
    /// red MISS. MakeCombo, by contrast, adds the prefab under the NGUI root.
    /// </summary>
    public void setMissTextActive()
    {
        Combo_ = 0;
        GameObject go = Instantiate(Prefab_EffectCombo_, this.transform.position, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
        Effect_Combo EC = go.GetComponent<Effect_Combo>();
        EC.SetInit("[ff0000]MISS");
    }

    /// <summary>
    /// A new shake starts only when the current one has ended, so hits during a shake do not
    /// restart it. It passes 0.3 and famount to SetShakeAmount.
    /// </summary>
    public void SetCameraShake(float famount)
    {
		if(CameraShake_.shake <= 0){
			CameraShake_.SetShakeAmount(0.3f,famount);
		}
    }
}
