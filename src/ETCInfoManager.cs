/*
 * Keeps session state in one singleton: retry and lobby-entry counters, a last show time, and a
 * remove-ads flag read from saved preferences only when SetRemoveAdd runs.
 */
using UnityEngine;
using TapjoyUnity;

public class ETCInfoManager : BaseSingleton<ETCInfoManager>
{	
	int RetryCount_;

	bool RemoveAd_;
    int InLobbyCount_;
	float ShowTime_;

    public void InitRetryCount() {
		RetryCount_ = 0;
	}

	public void AddRetryCount() {
		RetryCount_++;
	}

	public int GetRetryCount() {
		return RetryCount_;
	}

	public void SetRemoveAdd() {
		int buyBit = PlayerPrefs.GetInt(StoreManager.BUY_STRING_);
		
		// Any stored value above zero counts as bought; a missing key reads as 0, so ads stay on.
		if(buyBit > 0) {
			RemoveAd_ = true;
		}
		else {
            RemoveAd_ = false;
		}
	}
	
	public bool IsRemoveAdd() {
		return RemoveAd_;
	}

    public void AddFirstLobby() {
        InLobbyCount_++;
    }

    public int GetIsFirstLobby() {
        return InLobbyCount_;
    }

	public void SetShowTime(float showtime) {
		ShowTime_ = showtime;
	}

    public float GetLastShowTime() {
        return ShowTime_;
    }
}
