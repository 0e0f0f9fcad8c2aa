// Stand-in for the RevMob ad SDK: a session that sends its messages to the object named at Start, on
// the next frame; a fullscreen ad is printed, as the device would show it, and reported as displayed.
using System.Collections.Generic;
using UnityEngine;

public class RevMob
{
	readonly string receiver;
	RevMob(string receiver) { this.receiver = receiver; }

	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		RevMob session = new RevMob(gameObjectName);
		session.Send("SessionIsStarted", null);
		return session;
	}

	void Send(string message, object arg) => Engine.Later(() => GameObject.Find(receiver)?.SendMessage(message, arg));

	public void ShowFullscreen()
	{
		Debug.Log("[ad] fullscreen ad shown");
		Send("AdDisplayed", "fullscreen");
	}

	public void HideBanner() => Debug.Log("[ad] banner hidden");
}

public class RevMobBanner
{
	public void Hide() => Debug.Log("[ad] banner hidden");
	public void Release() => Debug.Log("[ad] banner released");
}
