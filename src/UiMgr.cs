/*
 * Drives the lobby screen. Awake marks the scene as the lobby, loads level and player data, and
 * sets which store and review buttons are visible. Start records the lobby visit, initializes
 * ranking, shows a fullscreen ad unless ads were removed, and prints the high score. Each frame it
 * polls the Android back key and, about every two seconds, whether a direct video is ready. A
 * review click sets a flag that OnApplicationPause checks on resume to grant a one-time gold
 * reward, and pausing or quitting schedules a comeback notification one day ahead.
 */
using UnityEngine;
using System;
using CrashReport;
using P31;


public class UiMgr : MonoBehaviour {

	static UiMgr sInstance = null;
	/// <summary>
	/// Returns the cached instance. While the cache is null it first searches the scene for one,
	/// and if none exists it creates a new GameObject named UiMgr carrying this component.
	/// </summary>
	public static UiMgr GetInst
	{
		get{
			if(null == sInstance)
			{
				sInstance = UnityEngine.Object.FindObjectOfType(typeof(UiMgr)) as UiMgr;
				if(null == sInstance)
				{
					GameObject container = new GameObject("UiMgr");
					sInstance = container.AddComponent<UiMgr>();
				}
				
			}
			
			
			return sInstance;
		}
	}

	public UILabel lbHighScore;

	public GameObject Button_RemoveAd_;
	public GameObject Button_RestoreItem_;
	public GameObject ReviewButton_;
	public GameObject Button_DirectVideo_;


	// Effect
	public GameObject EffectRoot_;
	public GameObject Pref_EffectAddGold_;	
	public Panel_Upgrade		Panel_Upgrade_;		
	public Panel_Popup			Panel_Popup_;
	public GameObject Particle_DirectVideo_;

	/// <summary>
	/// Seconds accumulated since the last direct-video check; reset to zero after each check.
	/// </summary>
	float Check_Elapsed_Time_;


	#region LIFE_CYCLE

	void Awake() 
	{
		// Load runs here, before Start's SetInit reads HighScore_.
		BaseSingleton<PlayerManager>.Instance.SCENE_INDEX_ = SCENE_INDEX.LOBBY;
		BaseSingleton<LevelManager>.Instance.LoadLevels();
		BaseSingleton<PlayerManager>.Instance.Load();
		Refresh_SomeButton();
		Button_RestoreItem_.SetActive(false);
		if(true == BaseSingleton<ETCInfoManager>.Instance.IsRemoveAdd())
		{
			Button_RemoveAd_.SetActive(false);
		}
		else
		{
			Button_RemoveAd_.SetActive(true);
		}
	}


	/// <summary>
	/// Reads two saved review flags in order. While the first is 0 the button is shown. Once only
	/// the second is 0 the label is rewritten for the second offer and the button's active state is
	/// left unchanged. When both are nonzero the button is hidden.
	/// </summary>
	void Refresh_SomeButton() {
		if(PlayerPrefs.GetInt(ConstValues.REVIEW_COMPLETE_) == 0)
		{
			ReviewButton_.SetActive(true);
		}
		else
		if(PlayerPrefs.GetInt(ConstValues.REVIEW_COMPLETE_OTHER_) == 0)
		{
			UILabel label = ReviewButton_.GetComponentInChildren<UILabel>();
			label.text = "DownLoad Baccarat Game. You Will Get [FFBB00]3,000 [ffffff]Coin!!!!";
		}
		else
		{
			ReviewButton_.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		BaseSingleton<ETCInfoManager>.Instance.AddFirstLobby();
		Ranking.GetInstance().RankingInit();
		showBanner ();
		SetInit();

		CheckAndRemoveButton();
	}
	

	// Update is called once per frame
	void Update () {
		Proc_Android_BackButton();
		Proc_Check_DirectVideo();
	}


	void Proc_Check_DirectVideo()
	{
		Check_Elapsed_Time_ += Time.deltaTime;
		// Polls only after more than 2 seconds, not every frame. Each branch toggles the button
		// and its particle only when their state disagrees with video readiness.
		if(Check_Elapsed_Time_ > 2.0f)
		{
			if(true == HKTapjoyManager.GetInst.IsReadyVideo() && false == Button_DirectVideo_.activeSelf)
			{
				Particle_DirectVideo_.SetActive(true);
				Button_DirectVideo_.SetActive(true);
			}
			else
			if(true ==  Button_DirectVideo_.activeSelf && false == HKTapjoyManager.GetInst.IsReadyVideo())
			{
				Button_DirectVideo_.SetActive(false);
				Particle_DirectVideo_.SetActive(false);
			}

			Check_Elapsed_Time_ = 0.0f;
		}


	}
	#endregion

	void SetInit()
	{
		lbHighScore.text = ConstFunctions.GetStringWith3Dot(BaseSingleton<PlayerManager>.Instance.HighScore_);
	}



	void CheckAndRemoveButton()
	{
		// remove_ad
		if(true == Button_RemoveAd_.activeSelf && true == BaseSingleton<ETCInfoManager>.Instance.IsRemoveAdd())
		{
			Button_RemoveAd_.SetActive(false);
		}
	}
	

	
	#region REVMOB_AD2

	public void showBanner(){
		// Owners of the ad removal get no ad. The session is started once and kept in the shared
		// static field. The screen-based sizes below are only logged, and a fullscreen ad is
		// shown.
		if(true == BaseSingleton<ETCInfoManager>.Instance.IsRemoveAdd())
			return;
		
		if(RevMobMgr.revmob == null)
		{
			RevMobMgr.revmob = RevMob.Start(RevMobMgr.REVMOB_APP_IDS, gameObject.name);
		}
		
		if(RevMobMgr.revmob != null)
		{
			int Screen_Width_		= Screen.width;
			int Screen_Height_		= Screen.height;
			
			int Bottom_Y_Height		= Screen_Height_ / 10;
			
			int Banner_Width_	= Bottom_Y_Height * 7;
			
			int Banner_Center_X_ = Screen_Width_ / 2 - (Banner_Width_) / 2;
			
			Debug.Log(string.Format("{0}/{1}/{2}/{3}", Banner_Center_X_, Screen_Height_, Banner_Width_, Bottom_Y_Height));
			RevMobMgr.revmob.ShowFullscreen();
		}	
	}
	public void removeAds () {
		
		// Does nothing unless both the session and a banner exist. Afterwards the session field is
		// cleared, so the next showBanner call starts a new one.
		if(RevMobMgr.revmob == null || RevMobMgr.banner == null) return;
		RevMobMgr.banner.Hide();
		RevMobMgr.banner.Release();
		RevMobMgr.revmob = null;
	}
	/// <summary>
	/// Ad event handlers; each only writes a log line, and the lobby ones also add the loaded level
	/// index.
	/// </summary>
	public void SessionIsStarted () {
		Debug.Log("Session started.");
	}
	
	public void SessionNotStarted (string revMobAdType) {
		Debug.Log("Session not started.");
	}
	public void AdDidReceive(string revMobAdType) {
		Debug.Log("LOBBY] Ad did receive. " + Application.loadedLevel);
	}
	
	public void AdDidFail (string revMobAdType) {
		Debug.Log("Ad did fail.");
	}
	
	public void AdDisplayed (string revMobAdType) {
		Debug.Log("LOBBY] Ad displayed." + Application.loadedLevel);
		
	}
	
	public void UserClickedInTheAd (string revMobAdType) {
		Debug.Log("Ad clicked.");
	}
	
	public void UserClosedTheAd (string revMobAdType) {
		Debug.Log("Ad closed.");
	}
	
	public void InstallDidReceive (string message) {
		Debug.Log("Install received");
	}
	
	public void InstallDidFail (string message) {
		Debug.Log("Install not received");
	}
	#endregion


	public void OnBTN_AddMoney()
	{
		// Adds 500,000,000 gold, then re-initializes the upgrade panel.
		BaseSingleton<PlayerManager>.Instance.AddCurGold(500000000);
		Panel_Upgrade_.Init();
	}

	public void OnBTN_StartGame()
	{
		// Resets player state for a run and the retry count before loading the game scene by name.
		BaseSingleton<PlayerManager>.Instance.InitForGame();
		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_NORMAL_BUTTON);
		BaseSingleton<ETCInfoManager>.Instance.InitRetryCount();
		Application.LoadLevel("newPublicMain");
	}
	

	public void OnBTN_Rank()
	{
		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_NORMAL_BUTTON);
		// Initializes ranking here if bInit is still false after Start.
		if(false == Ranking.bInit)
		{
			Ranking.GetInstance().RankingInit();
		}
		Ranking.GetInstance().ShowLeaderboard();
	}

	public void OnBTN_BuyRemoveAd()
	{
		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_NORMAL_BUTTON);
		Debug.Log("Remove Ads");
		BaseSingleton<StoreManager>.Instance.TryBuyRemoveAdd();
	}

	public void OnBTN_RestoreRemoveAD()
	{
		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_NORMAL_BUTTON);
		Debug.Log("Restore Ads");
	}

	/// <summary>
	/// Set when a review page is opened; GiveRevieCheck reads it on resume and clears it.
	/// </summary>
	bool bClickReview_ = false;
	public void OnBTN_Tapjoy()
	{
		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_NORMAL_BUTTON);
		Debug.Log("void OnBTN_Tapjoy()");
		HKTapjoyManager.GetInst.ShowOfferWall();
	}

	public void OnBTN_DirectPlay()
	{
		
		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_NORMAL_BUTTON);
		Debug.Log("void OnBTN_DirectPlay()");
		HKTapjoyManager.GetInst.ShowDirectPlay();
	}

	public void OnBTN_ClickReview()
	{
		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_NORMAL_BUTTON);
		// Opens the first review page until its flag is set, then the second offer's page. Once
		// both flags are set, a click only plays the sound.
		if(PlayerPrefs.GetInt(ConstValues.REVIEW_COMPLETE_) == 0)
		{
			bClickReview_ = true;
			Application.OpenURL(ConstValues.Review_URL_);
		}
		else
		if(PlayerPrefs.GetInt(ConstValues.REVIEW_COMPLETE_OTHER_) == 0)
		{
			bClickReview_ = true;
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.TheBaccarat");
		}

	}
	void OnApplicationPause(bool ispause)
	{
		Debug.Log("OnApplicationPause " + ispause);
		
		
		// Resuming cancels the pending comeback notification and checks for a review reward;
		// pausing schedules a new one through Proc_Noty.
		if(false == ispause)
		{
			int noti_id =  PlayerPrefs.GetInt(ConstValues.COMEBACK_NOTI_);
			ConstFunctions.RemoveNotification(noti_id);
			GiveRevieCheck();
			
		}
		else
		{
			Proc_Noty();
		}
		
	}
	
	
	
	void GiveRevieCheck()
	{
		// Rewards only the first pending stage: 2,000 gold for the first review, otherwise 3,000
		// for the second. Its saved flag becomes 1 so it is paid once. The click flag is cleared
		// either way, so resuming later without another click grants nothing.
		if(bClickReview_ == true)
		{
			if(PlayerPrefs.GetInt (ConstValues.REVIEW_COMPLETE_) == 0)
			{
				PlayerPrefs.SetInt(ConstValues.REVIEW_COMPLETE_, 1);
				BaseSingleton<PlayerManager>.Instance.AddCurGold(2000);
				
				ReviewButton_.SetActive(false);
				
			}
			else
			if(PlayerPrefs.GetInt(ConstValues.REVIEW_COMPLETE_OTHER_) == 0)
			{
				PlayerPrefs.SetInt(ConstValues.REVIEW_COMPLETE_OTHER_, 1);
				BaseSingleton<PlayerManager>.Instance.AddCurGold(3000);
				
				ReviewButton_.SetActive(false);
			}
			
			bClickReview_ = false;
		}
	}
	
	float Android_ShowElapsed_ = 0.0f;

	void Proc_Android_BackButton()
	{
		// The timer drops every frame on all platforms and goes negative outside the window. On
		// Android the first back press sets it to 2 seconds and shows a toast. A second press
		// while it is still positive, e.g. 0.8 seconds later leaving 1.2, schedules the
		// notification and quits.
		Android_ShowElapsed_ -= Time.deltaTime;
		if (Application.platform != RuntimePlatform.Android)
		    return;

		   if (Input.GetKeyUp(KeyCode.Escape))
		   {

		   		if(Android_ShowElapsed_ > 0.0f)
		   		{
					Proc_Noty();
		        	Application.Quit();
		      	}
		        else
		        {
		        	Android_ShowElapsed_ = 2.0f;
		        	EtceteraAndroid.showToast("Do you want exit game?", true);
		        }
       	}
		
	}

	public void Proc_Noty()
	{
		int noti_id =  PlayerPrefs.GetInt(ConstValues.COMEBACK_NOTI_);
		ConstFunctions.RemoveNotification(noti_id);
		
		// 1 * 24 * 3600 = 86,400 seconds, one day. The stored notification id is removed first so
		// the earlier reminder is replaced.
		int i_time = 1 * 24 * 3600;
		ConstFunctions.AddNotification (i_time, "Kill the Monsters all !!! It's Your duty.");
	}

	public void Show_AddGold(int addgold)
	{
		// A zero amount spawns nothing. Otherwise an effect prefab is added under EffectRoot_, its
		// label shows the amount formatted by GetStringWith3Dot, and the upgrade panel is
		// re-initialized.
		if(addgold == 0)
			return;

		GameObject objectEffectAddGold = NGUITools.AddChild(EffectRoot_, Pref_EffectAddGold_);
		Effect_AddGold effectEffectAddGold = objectEffectAddGold.GetComponent<Effect_AddGold>();		
		effectEffectAddGold.Label_AddGold_.text = ConstFunctions.GetStringWith3Dot(addgold);
		Panel_Upgrade_.Init();
	}
	
	public void Show_Gold_Popup(int addgold)
	{
		// Passes the amount straight to the popup panel, without the zero check that Show_AddGold
		// uses.
		Panel_Popup_.Show(addgold);
	}


}
