/*
 * Shows Tapjoy ads through one component, found in the scene or created on first use. Start
 * requests content for the offer-wall and direct-play placements, and the show methods display a
 * placement only once its content is ready, doing nothing otherwise.
 */
using UnityEngine;
using TapjoyUnity;

// 오퍼월과 동영상(Direct Play) 광고. 시작할 때 두 placement를 요청해 둠
public class HKTapjoyManager : MonoBehaviour
{
	private static HKTapjoyManager sInstance;

	private TJPlacement OfferWall_;
	private TJPlacement DirectPlay_;

	public static HKTapjoyManager GetInst
	{
		get
		{
			if( null == sInstance )
			{
				sInstance = FindObjectOfType(typeof(HKTapjoyManager)) as HKTapjoyManager;

				if( null == sInstance )
				{
					GameObject container = new GameObject("HKTapjoyManager");
					sInstance = container.AddComponent<HKTapjoyManager>();
				}
			}

			return sInstance;
		}
	}

	void Start()
	{
		OfferWall_ = TJPlacement.CreatePlacement("OfferWall");
		OfferWall_.RequestContent();

		DirectPlay_ = TJPlacement.CreatePlacement("DirectPlay");
		DirectPlay_.RequestContent();
	}

	public bool IsReadyVideo()
	{
		// False until Start has run, since DirectPlay_ is null before then.
		return null != DirectPlay_ && DirectPlay_.IsContentReady();
	}

	public void ShowOfferWall()
	{
		if(null != OfferWall_ && OfferWall_.IsContentReady())
			OfferWall_.ShowContent();
	}

	public void ShowDirectPlay()
	{
		if(IsReadyVideo())
			DirectPlay_.ShowContent();
	}
}
