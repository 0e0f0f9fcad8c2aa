using UnityEngine;

// 리더보드 연동. 엔진의 Social API로 로그인한 뒤 리더보드를 보여줌
public class Ranking
{
	public static bool bInit;

	private static Ranking sInstance;

	public static Ranking GetInstance()
	{
		if(null == sInstance)
			sInstance = new Ranking();

		return sInstance;
	}

	public void RankingInit()
	{
		if(bInit) return;

		Social.localUser.Authenticate( success => { bInit = success; } );
	}

	public void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}
}
