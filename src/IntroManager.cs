/*
 * Runs the intro scene: it records the scene index, loads level data and plays the intro movie. On
 * Android it then fades in the intro view and initializes the store. On other platforms it loads
 * the lobby scene straight away.
 */
using UnityEngine;
using System.Collections;

public class IntroManager : MonoBehaviour
{
	public GameObject IntroView_;

	void Start()
	{
		BaseSingleton<PlayerManager>.Instance.SCENE_INDEX_ = SCENE_INDEX.INTRO;

		BaseSingleton<LevelManager>.Instance.LoadLevels();

		// A duration of 0 makes the view fully transparent at once, so the 3-second fade in
		// StartIntro starts from invisible.
		TweenAlpha.Begin( IntroView_, 0.0f, 0.0f );

		StartCoroutine( StartIntroMovie() );
	}
	
	IEnumerator StartIntro()
	{
		TweenAlpha.Begin( IntroView_, 3.0f, 1.0f );
		yield return new WaitForSeconds( 3.0f );

		if(Application.platform == RuntimePlatform.Android)
		{
			// On Android this coroutine ends after store setup and does not call LoadNextLevel.
			yield return StartCoroutine( InitStore() );
		}
		else
		{
			LoadNextLevel();
		}
	}

	IEnumerator StartIntroMovie()
	{
		Handheld.PlayFullScreenMovie( "ShadowHunter_Mov.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput );
		yield return null;
		
		if(Application.platform == RuntimePlatform.Android)
		{
			yield return StartCoroutine( StartIntro() );
		}
		else
		{
			LoadNextLevel();
		}
	}

	IEnumerator InitStore()
	{
		//Unity에게 시간을 주지 않으면 Asset Store를 활용할 수 없어서 라이브러리에 대한 Initializing
		yield return new WaitForEndOfFrame();
		BaseSingleton<StoreManager>.Instance.Init();
		BaseSingleton<StoreManager>.Instance.InitInApp();
	}

	public static void LoadNextLevel()
	{
		Application.LoadLevelAsync("scLobby");
	}

}
