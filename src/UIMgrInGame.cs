/*
 * Drives the in-game HUD and flow. It shows PlayerManager stats, score, skill gauge and wave, and
 * moves play through tutorial, a Ready-3-2-1 countdown, pause menu, restart and exit.
 * PlayerManager holds the game state, and this class calls its Start_Game, Pause_Game and
 * Resume_Game and reads GameRunning_. It also caches light intensities so they can be dimmed and
 * restored, and handles RevMob ad callbacks.
 */
using UnityEngine;
using System.Collections;

public class UIMgrInGame : MonoBehaviour
{
	public	Musa Musa_;

	public GameObject	objMenu = null;
	public GameObject	objResult = null;
		
	public UILabel lbBestScore;
	public UILabel lbCurrentGold;

	public GameObject tutorial = null;

	public UILabel Label_Health_;
	public UILabel Label_Attack_;
	public UILabel Label_Critical_;
	public UILabel Label_Defence_;

	public GameObject WaveMark_;
	public UILabel WaveLabel_;

	public UILabel Label_Time_;

	public UISprite		Sprite_Skill_Button_;
	public UISprite		Sprite_Skill_Guage_;
	public UILabel		Label_Skill_Percent_;
	public ParticleSystem	PS_Skill_Full_;
	public GameObject		Effect_Skill_Full_;

	public UILabel	Label_Score_;

	public Light[]	Light_ = new Light[3];
	/// <summary>
	/// Intensities are captured once in Awake, index-matched to Light_, and Recover_Light_Intense
	/// copies them back.
	/// </summary>
	float[]		LightIntensity_ = new float[3];

	//*******************************************************************

	void SetLightIntense()
	{
		for(int i = 0 ; i < Light_.Length ; ++i )
		{
			LightIntensity_[i] = Light_[i].intensity;
		}
	}

	public void Set_Light_Intense_To_Zero()
	{
		for(int i = 0 ; i < Light_.Length ; ++i )
		{
			Light_[i].intensity = 0.0f;
		}
	}

	public void Recover_Light_Intense()
	{
		// While Musa_.UsingSkill_ is true the lights are left unchanged, so a restore requested
		// mid-skill does nothing.
		if( Musa_.UsingSkill_ ) return;

		for(int i = 0 ; i < Light_.Length ; ++i )
		{
			Light_[i].intensity = LightIntensity_[i];
		}
	}

	void Awake()
	{
		// The RevMob session is static and created once across scene loads; if the purchase flag
		// is 1 it is then set to null, so onAdBannerFullscreenOpen shows nothing.
		if (RevMobMgr.revmob == null)
		{
			RevMobMgr.revmob = RevMob.Start(RevMobMgr.REVMOB_APP_IDS, gameObject.name);
		}

		// 광고 구매했으면 ad 주지 마라.
		if( PlayerPrefs.GetInt(ConstValues.IOS_BOUGHT_) == 1 )
			RevMobMgr.revmob = null;

		if( !Ranking.bInit ) Ranking.GetInstance().RankingInit(); //ranking 초기화

		SetLightIntense();
	}

	void Start()
	{
		BaseSingleton<PlayerManager>.Instance.SCENE_INDEX_ = SCENE_INDEX.LOBBY;

		lbBestScore.text = ConstFunctions.GetStringWith3Dot( BaseSingleton<PlayerManager>.Instance.HighScore_ );
		lbCurrentGold.text = ConstFunctions.GetStringWith3Dot( BaseSingleton<PlayerManager>.Instance.CurGold_ );

		Label_Health_.text = ConstFunctions.GetStringWith3Dot( BaseSingleton<PlayerManager>.Instance.GetCurStat( STAT_INDEX.HP ) );
		Label_Attack_.text = ConstFunctions.GetStringWith3Dot( BaseSingleton<PlayerManager>.Instance.GetCurStat( STAT_INDEX.POWER ) );
		// Critical and defence are divided by 100.0 before formatting, so a stored 250 is shown
		// from 2.5.
		Label_Critical_.text = ConstFunctions.GetString_UnderZeroRate( BaseSingleton<PlayerManager>.Instance.GetCurStat( STAT_INDEX.CRI_RATE ) / 100.0 );
		Label_Defence_.text = ConstFunctions.GetString_UnderZeroRate( BaseSingleton<PlayerManager>.Instance.GetCurStat( STAT_INDEX.DEFENSE ) / 100.0 );
	}

	void Update () 
	{
		Proc_Android_BackButton();

		Proc_HP_Bar();
	}

	float	Android_ShowElapsed_ = 0.0f; //안드로이드에서만 사용 하는 값
	void Proc_Android_BackButton()
	{
		// Back-key cooldown: it counts down every frame on all platforms and is set to 1.0 after a
		// handled press, so presses are accepted at most once per second.
		Android_ShowElapsed_ -= Time.deltaTime;

		if(Application.platform != RuntimePlatform.Android ) return;
		
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(Android_ShowElapsed_ >= 0.0f) return;
			
			// Back opens the pause menu when it is hidden; if the menu is already open during a
			// running game, it restarts the game scene instead.
			if( objMenu.activeSelf == false )
			{
				OnBTN_Pause();
			}
			else if( BaseSingleton<PlayerManager>.Instance.GameRunning_ && objMenu.activeSelf )
			{
				OnBTN_ReStart();
			}
			
			Android_ShowElapsed_ = 1.0f;
		}
	}

	void OnApplicationPause(bool ispause) 
	{
		if( BaseSingleton<PlayerManager>.Instance.GameRunning_ )
		{
			Label_Time_.gameObject.SetActive(false);

			StopAllCoroutines();
			OnBTN_Pause();
		}	
	}

	float	ActiveHP_ = 0.0f;
	float	ResetTime_ = 0.0f;
	float	ElapsedTime_ = 0.0f;
	void RefreshHP(float fCurHP)
	{
		ActiveHP_ = fCurHP;
		ElapsedTime_ = 0.0f;
	}
	void Proc_HP_Bar( )
	{


	}

	public void RefreshCurScore()
	{
		Label_Score_.text = ConstFunctions.GetStringWith3Dot( BaseSingleton<PlayerManager>.Instance.GetScore() );
	}

	public void RefreshSkillButton()
	{
		float BeforeFillAmount = Sprite_Skill_Guage_.fillAmount;

		// The fill is current over full skill points, e.g. 30 of 60 gives 0.5, and the label is
		// formatted from 50.
		float NextFillAmount = (float)BaseSingleton<PlayerManager>.Instance.SkillPoint_ / (float)BaseSingleton<PlayerManager>.Instance.SkillPoint_Full_ ;
		Sprite_Skill_Guage_.fillAmount = NextFillAmount;
		Label_Skill_Percent_.text = ConstFunctions.GetString_UnderZeroRate( NextFillAmount * 100.0f );

		if(NextFillAmount == 1.0f)
		{
			// The full effect plays only on the change to full; if the gauge was already at 1.0
			// before this call, nothing replays.
			if(BeforeFillAmount != 1.0f)
			{
				Sprite_Skill_Button_.spriteName = "Icon_Skill";

				// The effect starts at scale 5 and tweens to 1 over 0.1 seconds, then the tween
				// sends Finish_Skill_Full_Effect to this GameObject.
				Effect_Skill_Full_.transform.localScale = new Vector3( 5.0f, 5.0f, 5.0f );
				TweenScale TW = TweenScale.Begin( Effect_Skill_Full_, 0.1f, Vector3.one );
				TW.eventReceiver = gameObject;
				Effect_Skill_Full_.SetActive(true);
				
				InGame_SoundManager.GetInst.PlaySound( SOUND_INDEX.SKILL_FULL_EFFECT );
				TW.callWhenFinished = "Finish_Skill_Full_Effect";

			}
		}
		else
		{
			Sprite_Skill_Button_.spriteName = "Icon_Skill_off";
		}
	}

	void Finish_Skill_Full_Effect()
	{
		PS_Skill_Full_.Play(true);
		StartCoroutine( OffSkillFull() );
	}

	IEnumerator OffSkillFull()
	{
		yield return new WaitForSeconds( 1.0f );
		Effect_Skill_Full_.SetActive(false);
	}

	public void RefreshWave(int stagelevel)
	{
		InGame_SoundManager.GetInst.PlaySound( SOUND_INDEX.WAVE_UP );

		// The wave mark pops from scale 2 down to 1 over 0.1 seconds as the new stage number is
		// shown.
		WaveMark_.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
        WaveLabel_.text = stagelevel.ToString(); // 표시 해주기..
        TweenScale.Begin( WaveMark_, 0.1f, Vector3.one );
	}

	//아바터 광고
	// For example, a developer calls this method in the gameobject receiving RevMob messages
	public void onAdBannerFullscreenOpen()
	{
		if(RevMobMgr.revmob != null)
		{
			RevMobMgr.revmob.ShowFullscreen();
		}
	}

	public void SessionIsStarted ()
	{
		Debug.Log ("InGame] Session started.");
	}
	public void SessionNotStarted (string revMobAdType)
	{
		Debug.Log ("InGame] Session not started.");
	}
	public void AdDidReceive (string revMobAdType)
	{
	}
	public void AdDidFail (string revMobAdType)
	{
		Debug.Log ("InGame] Ad did fail.");
	}
	public void AdDisplayed (string revMobAdType)
	{
		Debug.Log ("InGame] Ad displayed." + revMobAdType);
		// An ad appearing pauses the game unless the result screen is active.
		if( objResult.activeSelf == false ) OnBTN_Pause();
	}
	public void UserClickedInTheAd (string revMobAdType)
	{
		Debug.Log ("InGame] Ad clicked.");
	}
	public void UserClosedTheAd (string revMobAdType)
	{
		Debug.Log ("InGame] Ad closed.");
	}
	public void InstallDidReceive (string message)
	{
		Debug.Log ("InGame] Install received"); // You can reward your user for downloading another application here
	}
	public void InstallDidFail (string message)
	{
		Debug.Log ("InGame] Install not received");
	}



	// 일시정지
	public void OnBTN_Pause()
	{
		InGame_SoundManager.GetInst.PlaySound( SOUND_INDEX.CLICK_NORMAL_BUTTON );

		Label_Time_.gameObject.SetActive(false);

		// This also cancels a running Start_Late and the OffSkillFull timer, so an interrupted
		// countdown never starts or resumes the game; only a new one from OnBTN_Resume does.
		StopAllCoroutines();
		objMenu.SetActive(true);

		BaseSingleton<PlayerManager>.Instance.Pause_Game();
	}

	public void OnBTN_Resume()
	{
		InGame_SoundManager.GetInst.PlaySound( SOUND_INDEX.CLICK_NORMAL_BUTTON );

		objMenu.SetActive(false);
		// Play does not resume at once: the four-second countdown runs first, and then Resume_Game
		// is called.
		StartCoroutine( Start_Late(false) );
	}

	public void OnBTN_ReStart()
	{
		InGame_SoundManager.GetInst.PlaySound( SOUND_INDEX.CLICK_NORMAL_BUTTON );

		//게임 종료 후 재시작 넘어가는 부분에서 RetryCount 증가
		BaseSingleton<ETCInfoManager>.Instance.AddRetryCount();

		// Skill points are reset and the button is refreshed before the game scene reloads.
		BaseSingleton<PlayerManager>.Instance.ResetSkillPoint();
		RefreshSkillButton();

		Application.LoadLevel("newPublicMain");
	}

	public void OnBTN_Exit()
	{
		InGame_SoundManager.GetInst.PlaySound( SOUND_INDEX.CLICK_NORMAL_BUTTON );

		Application.LoadLevel("scLobby");
	}

	public void onTutorialChecked()
	{
		PlayGame();
		// Monster generation starts at once, while PlayGame's countdown is still running; the
		// manager is found by object name.
		GameObject.Find("MonsterManager").GetComponent<MonsterManager>().startMonsterGen();
	}

	public void ShowTutorial()
	{
		tutorial.SetActive(true);
		BaseSingleton<PlayerManager>.Instance.Pause_Game();
	}

	public void PlayGame()
	{
		tutorial.SetActive(false);
		RefreshSkillButton();
		StartCoroutine( Start_Late(true) );
	}

	//시작
	IEnumerator Start_Late(bool init)
	{
		// Each of the four steps (Ready, 3, 2, 1) waits fDelay, so the countdown takes 4 seconds,
		// and the last three also play the warning sound.
		const float fDelay = 1.0f;

		Label_Time_.gameObject.SetActive(true);
       
		Label_Time_.text = "Ready";
		yield return new WaitForSeconds(fDelay);

		Label_Time_.text = "3";
		InGame_SoundManager.GetInst.PlaySound( SOUND_INDEX.TIME_WARN );
		yield return new WaitForSeconds(fDelay);

		Label_Time_.text = "2";
		InGame_SoundManager.GetInst.PlaySound( SOUND_INDEX.TIME_WARN );
		yield return new WaitForSeconds(fDelay);

		Label_Time_.text = "1";
		InGame_SoundManager.GetInst.PlaySound( SOUND_INDEX.TIME_WARN );
		yield return new WaitForSeconds(fDelay);

		Label_Time_.gameObject.SetActive(false);

		if(init)
		{
			BaseSingleton<PlayerManager>.Instance.Start_Game();
		}
		else
		{
			BaseSingleton<PlayerManager>.Instance.Resume_Game();
		}

	}

}
