using System.Collections.Generic;

// 광고 세션과 배너를 씬이 바뀌어도 유지하기 위한 곳
public static class RevMobMgr
{
	public static RevMob revmob;
	public static RevMobBanner banner;

	public static Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>() {
		{ "Android", "YOUR_REVMOB_ANDROID_APP_ID" },
		{ "IOS", "YOUR_REVMOB_IOS_APP_ID" },
	};
}
