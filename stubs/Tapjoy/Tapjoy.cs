// Stand-in for the Tapjoy offer-wall SDK: a placement is requested, its content is ready on the next
// frame, and showing it prints what the device would show and uses the content up.
using UnityEngine;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		readonly string name;
		bool ready;
		TJPlacement(string name) { this.name = name; }

		public static TJPlacement CreatePlacement(string placementName) => new TJPlacement(placementName);

		public void RequestContent()
		{
			Debug.Log("[offers] " + name + " requested");
			Engine.Later(() => ready = true);
		}

		public bool IsContentReady() => ready;

		public void ShowContent()
		{
			Debug.Log("[offers] " + name + " shown");
			ready = false;
		}
	}
}
