/*
 * Spawns floating score numbers. On Start it finds the tagged score panel and loads the number
 * prefab. Each Add then creates a number that swings sideways and down before flying to the panel.
 * A callback passes the score to the panel's first ScorePanelUI.
 */
using UnityEngine;

public class ScoreEffectManager : MonoBehaviour {

	private static ScoreEffectManager _instance;

	public static ScoreEffectManager instance {
		get {
			if( null == _instance )
			{
				_instance = FindObjectOfType(typeof(ScoreEffectManager)) as ScoreEffectManager;
				if( null == _instance )
				{
					// 새로운 게임오브젝트를 만들어 인스턴스화 합니다.
					GameObject singleton = new GameObject("_ScoreEffectManager");
					// Only an object created here survives scene loads; an instance found in the
					// scene keeps its normal lifetime.
					DontDestroyOnLoad(singleton);
					_instance = singleton.AddComponent<ScoreEffectManager>();
				}
			}
			return _instance;
		}
	}

	private GameObject _panel;
	private GameObject _scoreNumber;

	void Start()
	{
		_panel = GameObject.FindGameObjectWithTag( "ScorePanel" );
		if( null == _panel )
			Debug.Log( "_panel is null" );
		_scoreNumber = Resources.Load( "Effect_UI/02_ScoreNumber" ) as GameObject;
		if( null == _scoreNumber )
			Debug.Log( "_scoreNumber is null" );
	}

	public void Add( Vector3 pos )
	{
		// Relies on Start having loaded _scoreNumber and found _panel; the new number is parented
		// under this manager.
		GameObject obj = Instantiate( _scoreNumber, pos, Quaternion.identity ) as GameObject;
		obj.transform.parent = this.transform;
		obj.SetActive( true );
		ScoreNumberUI ui = obj.GetComponent<ScoreNumberUI>( );
		if( null != ui )
		{
			Vector3 pos1 = _panel.transform.localPosition;
			//현재의 높이에서 일정 순간정도 왼쪽,오 른쪽 방향으로 이동 하였다가 Score Panel에 있는 위치로 이동
			pos1.x += ( Random.Range( 0, 2 ) * 200 - 100 ); // 0~2입니기는 하지만, 결과는 0 또는 1
			pos1.y *= 0.5F; //현재의 높이보다 낮은 위치로 이동
			ui.AddTransPosition( pos1 );
			// The two waypoints are taken in order: first the swing point, then the panel's own
			// position.
			ui.AddTransPosition( _panel.transform.localPosition );
			ui.Set( ConstValues.KillScore_, new CallbackRunScore( ScorePanelAddNumer ) );
		}
	}

	void ScorePanelAddNumer( int number )
	{
		ScorePanelUI[] scorePanelUIs = _panel.GetComponentsInChildren<ScorePanelUI>( );

		scorePanelUIs[0].Add( number );
	}
}
