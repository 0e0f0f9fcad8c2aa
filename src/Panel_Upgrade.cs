/*
 * Drives a slide-out upgrade panel where the player reserves stat level-ups against a local gold
 * balance and then commits them together. OnBTN_Show tweens the panel between two positions
 * captured by SetPos, and the tween's finish callbacks reset the panel through Init. Each UP and
 * DOWN handler changes the pending count in AddStat_ and the local balance LeftGold_ using
 * per-level costs from LevelManager. Nothing reaches the player until OnBTN_Apply, which
 * recomputes the total cost from PlayerManager's levels, then writes levels, stat values and gold
 * back and saves.
 */
using UnityEngine;

public class Panel_Upgrade : MonoBehaviour
{
	public GameObject Upgrade_Shadow_;

	public UISprite Open_Button_;

	public float MovingSec_ = 1.0f;

	private Vector3 ShowPos_ = Vector3.zero;
	private Vector3 HidePos_ = Vector3.zero;

	private bool bShow_;
	private bool bMoving_; // 창이 움직이고 있을 조//움직이고 있을때는 버튼을 누를 수 없음

	public UILabel[] Label_Level_;
	public UILabel[] Label_CurValue_;
	public UILabel[] Label_NeedGold_;
	public UILabel[] Label_AddValue_;
	public UILabel[] Label_Up_Stat_;

	public UILabel Label_LeftGold_;
	/// <summary>
	/// Balance shown while reserving; it starts from the player's gold in Init and moves with each
	/// UP or DOWN, while the player's real gold changes only in OnBTN_Apply.
	/// </summary>
	private int LeftGold_;

	/// <summary>
	/// Pending level-ups per stat, not yet applied to the player; cleared by Init.
	/// </summary>
	private int[] AddStat_ = new int[(int)StatIndex.MAX];

	// Use this for initialization
	void Start ()
	{
		// SetPos must run before any tween so the resting position is captured while the panel is
		// still in place.
		SetPos();
		Init();
	}
	
	public void SetPos()
	{
		// The position at setup becomes the hidden spot and the shown spot is 800 units to the
		// left; calling this after the panel has moved would shift both.
		HidePos_ = transform.localPosition;
		ShowPos_ = HidePos_ + new Vector3(-800.0f, 0.0f, 0.0f);
	}
	
	public void OnBTN_Show()
	{
		// 창이 움직이고 있을 동안에는 버튼 이벤트가 발생하지 않음
		if(bMoving_)
			return;

		// Cleared only by FinishShow or FinishHide, so input stays blocked until the tween ends.
		bMoving_ = true;
		
		if(bShow_) // 열린 상태
		{
			TweenPosition tp = TweenPosition.Begin (this.gameObject, MovingSec_, HidePos_);
			tp.eventReceiver = this.gameObject;
			// The callback is found by method name, so renaming FinishHide or FinishShow stops the
			// reset after the slide.
			tp.callWhenFinished = "FinishHide";
			tp.method = UITweener.Method.EaseInOut;
			// The open button turns to 180 degrees when hiding and back to 0 when showing.
			TweenRotation.Begin (Open_Button_.gameObject, MovingSec_, Quaternion.Euler (new Vector3 (0.0f, 0.0f, 180.0f)));

			// 버튼 누를때 소리가 나도록
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.MOVE_UPGRADE_PANEL);

		}
		else // 닫힌 상태
		{
			TweenPosition tp = TweenPosition.Begin (this.gameObject, MovingSec_, ShowPos_);
			tp.eventReceiver = this.gameObject;
			tp.callWhenFinished = "FinishShow";
			tp.method = UITweener.Method.EaseInOut;
			TweenRotation.Begin (Open_Button_.gameObject, MovingSec_, Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f)));

			// 버튼 누를때 소리가 나도록
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.MOVE_UPGRADE_PANEL);
		}
	}
	
	private void FinishShow()
	{
		bShow_ = true;
		bMoving_ = false;
		// Init drops any pending reservations on each open and close, so the panel always shows a
		// fresh balance.
		Init();
		Upgrade_Shadow_.SetActive(true);
	}
	
	private void FinishHide()
	{
		bShow_ = false;
		bMoving_ = false;
		Init();
		Upgrade_Shadow_.SetActive(false);
	}

	public void Init()
	{
		// The local balance restarts from the player's real gold, and Refresh_Stat runs for every
		// index to redraw labels with nothing pending.
		LeftGold_ = BaseSingleton<PlayerManager>.Instance.CurGold_;

		for(int i = 0; i < (int)StatIndex.MAX; i++)
		{
			AddStat_[i] = 0;
			Refresh_Stat(i);
		}
		Refresh_LeftGold();
	}

	public void OnBTN_HP_UP()
	{
		int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[(int)STAT_INDEX.HP];
		// The next level to buy is the owned level plus those already reserved plus one; e.g.
		// owned level 2 with one reserved targets level 4, and that row's gold is the cost.
		int TargetLevel = CurLevel + AddStat_[(int)STAT_INDEX.HP] + 1;

		LevelData TempData = BaseSingleton<LevelManager>.Instance.GetLevelData(TargetLevel);
		// No row for the target level, as past the last level in the table, means the stat is
		// capped and the click does nothing.
		if(TempData == null)
			return;

		int NeedGold = TempData.GetNeedGold();

		// Only this one next level must be affordable from the local balance; if it is not, only
		// the error sound plays.
		if( LeftGold_ >= NeedGold )
		{
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_BUTTON);

			LeftGold_ -= NeedGold;
			AddStat_[(int)STAT_INDEX.HP]++;
			Refresh_Stat((int)STAT_INDEX.HP);
			Refresh_LeftGold();
		}
		else
		{
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_ERROR);
		}
	}

	public void OnBTN_HP_DOWN()
	{
		// Nothing reserved means nothing to refund.
		if(AddStat_[(int)STAT_INDEX.HP] == 0)
			return;

		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_BUTTON);

		int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[(int)STAT_INDEX.HP];
		// Without the +1 this is the highest reserved level, so the refund equals what its UP
		// charged; e.g. owned level 2 with two reserved refunds level 4's gold.
		int TargetLevel = CurLevel + AddStat_[(int)STAT_INDEX.HP];

		LevelData TempData = BaseSingleton<LevelManager>.Instance.GetLevelData(TargetLevel);
		if(TempData == null)
			return;

		int NeedGold = TempData.GetNeedGold();
		LeftGold_ += NeedGold;
		AddStat_[(int)STAT_INDEX.HP]--;

		Refresh_Stat((int)STAT_INDEX.HP);
		Refresh_LeftGold();
	}

	public void OnBTN_PW_UP()
	{
		int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[(int)STAT_INDEX.POWER];
		// Same reservation rule as the HP button, applied to POWER.
		int TargetLevel = CurLevel + AddStat_[(int)STAT_INDEX.POWER] + 1;
		
		LevelData TempData = BaseSingleton<LevelManager>.Instance.GetLevelData(TargetLevel);
		if(TempData == null)
			return;
		
		int NeedGold = TempData.GetNeedGold();
		
		if( LeftGold_ >= NeedGold )
		{
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_BUTTON);

			LeftGold_ -= NeedGold;
			AddStat_[(int)STAT_INDEX.POWER]++;
			Refresh_Stat((int)STAT_INDEX.POWER);
			Refresh_LeftGold();
		}
		else
		{
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_ERROR);
		}
	}

	public void OnBTN_PW_DOWN()
	{
		if(AddStat_[(int)STAT_INDEX.POWER] == 0)
			return;

		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_BUTTON);

		int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[(int)STAT_INDEX.POWER];
		// Same refund rule as the HP button, applied to POWER.
		int TargetLevel = CurLevel + AddStat_[(int)STAT_INDEX.POWER];
		
		LevelData TempData = BaseSingleton<LevelManager>.Instance.GetLevelData(TargetLevel);
		if(TempData == null)
			return;
		
		int NeedGold = TempData.GetNeedGold();
		LeftGold_ += NeedGold;
		AddStat_[(int)STAT_INDEX.POWER]--;
		
		Refresh_Stat((int)STAT_INDEX.POWER);
		Refresh_LeftGold();
	}

	public void OnBTN_Cri_UP()
	{
		int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[(int)STAT_INDEX.CRI_RATE];
		// Same reservation rule as the HP button, applied to critical rate.
		int TargetLevel = CurLevel + AddStat_[(int)STAT_INDEX.CRI_RATE] + 1;
		
		LevelData TempData = BaseSingleton<LevelManager>.Instance.GetLevelData(TargetLevel);
		if(TempData == null)
			return;
		
		int NeedGold = TempData.GetNeedGold();
		
		if( LeftGold_ >= NeedGold )
		{
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_BUTTON);

			LeftGold_ -= NeedGold;
			AddStat_[(int)STAT_INDEX.CRI_RATE]++;
			Refresh_Stat((int)STAT_INDEX.CRI_RATE);
			Refresh_LeftGold();
		}
		else
		{
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_ERROR);
		}
	}

	public void OnBTN_Cri_DOWN()
	{
		if(AddStat_[(int)STAT_INDEX.CRI_RATE] == 0)
			return;
		
		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_BUTTON);

		int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[(int)STAT_INDEX.CRI_RATE];
		int TargetLevel = CurLevel + AddStat_[(int)STAT_INDEX.CRI_RATE];
		
		LevelData TempData = BaseSingleton<LevelManager>.Instance.GetLevelData(TargetLevel);
		if(TempData == null)
			return;
		
		int NeedGold = TempData.GetNeedGold();
		LeftGold_ += NeedGold;
		AddStat_[(int)STAT_INDEX.CRI_RATE]--;
		
		Refresh_Stat((int)STAT_INDEX.CRI_RATE);
		Refresh_LeftGold();
	}


	public void OnBTN_Def_UP()
	{
		int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[(int)STAT_INDEX.DEFENSE];
		// Same reservation rule as the HP button, applied to defense.
		int TargetLevel = CurLevel + AddStat_[(int)STAT_INDEX.DEFENSE] + 1;
		
		LevelData TempData = BaseSingleton<LevelManager>.Instance.GetLevelData(TargetLevel);
		if(TempData == null)
			return;
		
		int NeedGold = TempData.GetNeedGold();
		
		if( LeftGold_ >= NeedGold )
		{
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_BUTTON);

			LeftGold_ -= NeedGold;
			AddStat_[(int)STAT_INDEX.DEFENSE]++;
			Refresh_Stat((int)STAT_INDEX.DEFENSE);
			Refresh_LeftGold();
		}
		else
		{
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_ERROR);
		}
	}

	public void OnBTN_Def_DOWN()
	{
		if(AddStat_[(int)STAT_INDEX.DEFENSE] == 0)
			return;
		
		Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_UPGRADE_BUTTON);
		
		int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[(int)STAT_INDEX.DEFENSE];
		int TargetLevel = CurLevel + AddStat_[(int)STAT_INDEX.DEFENSE];
		
		LevelData TempData = BaseSingleton<LevelManager>.Instance.GetLevelData(TargetLevel);
		if(TempData == null)
			return;
		
		int NeedGold = TempData.GetNeedGold();
		LeftGold_ += NeedGold;
		AddStat_[(int)STAT_INDEX.DEFENSE]--;
		
		Refresh_Stat((int)STAT_INDEX.DEFENSE);
		Refresh_LeftGold();
	}


	public void OnBTN_Apply()
	{
		int CurGold = BaseSingleton<PlayerManager>.Instance.CurGold_;
		int UseGold = 0;
		int useterm = 0;

		// 모든 스탯에 대해서, 필요 골드 처리 조종
		for(int i = 0; i < (int)StatIndex.MAX; i++)
		{
			if(AddStat_[i] == 0)
				continue;

			// The +1 starts the range at the first level not yet owned; with owned level 2 and two
			// pending, Get_NeedGold(3, 5) sums levels 3 and 4, the same costs the UP buttons
			// charged.
			int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[i] + 1;
			int TargetLevel = CurLevel + AddStat_[i];

			UseGold += BaseSingleton<LevelManager>.Instance.Get_NeedGold(CurLevel, TargetLevel);

			useterm += AddStat_[i];
		}

		// Nothing pending: return with no sound, gold change or save.
		if(useterm == 0)
		{
			Debug.Log("A");
			return;
		}

		// The total is checked against the player's real gold, not LeftGold_; if short, every
		// reservation is dropped.
		if(CurGold < UseGold)
		{
			Init();
			Debug.Log("Not enough money");
		}
		else
		{
			Lobby_SoundManager.GetInst.PlaySound(SOUND_INDEX_LOBBY.CLICK_NORMAL_BUTTON);

			for(int i = 0; i < (int)StatIndex.MAX; i++)
			{
				if(AddStat_[i] == 0)
					continue;
				
				int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[i] + 1;
				int TargetLevel = CurLevel + AddStat_[i];
				
				// AddValue must be computed before Level_ is raised below, since the range is
				// built from the old level.
				int AddValue = BaseSingleton<LevelManager>.Instance.Get_UpStatValue(CurLevel, TargetLevel, i);
				
				BaseSingleton<PlayerManager>.Instance.Level_[i] += AddStat_[i];
				BaseSingleton<PlayerManager>.Instance.StatValue_[i] += AddValue;
			}

			// Gold is taken once for all stats together, then the new stats are saved and the
			// panel reset to show them.
			BaseSingleton<PlayerManager>.Instance.AddCurGold(-UseGold);
			BaseSingleton<PlayerManager>.Instance.SaveCurStat();
			Init();
			Debug.Log("Finish Upgrade");
		}
	}


	private void Refresh_Stat(int statindex)
	{
		// Only indices from POWER through CRI_RATE are drawn; any other index returns without
		// touching labels.
		if(statindex < (int)STAT_INDEX.POWER || statindex > (int)STAT_INDEX.CRI_RATE)
			return;
		
		int CurLevel = BaseSingleton<PlayerManager>.Instance.Level_[statindex];
		int TargetLevel = CurLevel + AddStat_[statindex] + 1;
		// TargetLevel is the next purchasable level, so AddValue covers levels CurLevel+1 through
		// CurLevel+AddStat_; with nothing pending the range is empty and AddValue is 0.
		int AddValue = BaseSingleton<LevelManager>.Instance.Get_UpStatValue(CurLevel+1, TargetLevel, statindex);

		LevelData TempData = BaseSingleton<LevelManager>.Instance.GetLevelData(TargetLevel);

		// The level label shows owned levels only; below, critical rate and defense values are
		// divided by 100.0 before rate formatting, e.g. 250 is passed as 2.5, while other stats
		// show as whole numbers.
		Label_Level_[statindex].text = string.Format("Lev {0}", ConstFunctions.GetStringWith3Dot(CurLevel));

		// % 붙히기 0813
		if(statindex == (int)STAT_INDEX.CRI_RATE || statindex == (int)STAT_INDEX.DEFENSE)
			Label_CurValue_[statindex].text = ConstFunctions.GetString_UnderZeroRate(BaseSingleton<PlayerManager>.Instance.StatValue_[statindex] / 100.0);
		else
			Label_CurValue_[statindex].text = ConstFunctions.GetStringWith3Dot(BaseSingleton<PlayerManager>.Instance.StatValue_[statindex]);

		// Shows the cost of the next purchasable level, or a dash when no table row exists because
		// the stat cannot go higher.
		if(TempData != null)
			Label_NeedGold_[statindex].text = ConstFunctions.GetStringWith3Dot(TempData.LevelStat_[(int)LEVEL_STAT_INDEX.NEED_GOLD]);
		else
			Label_NeedGold_[statindex].text = "-";

		// % 붙히기 0813
		if(statindex == (int)STAT_INDEX.CRI_RATE || statindex == (int)STAT_INDEX.DEFENSE)
			Label_AddValue_[statindex].text = string.Format("+{0}", ConstFunctions.GetString_UnderZeroRate(AddValue / 100.0));
		else
			Label_AddValue_[statindex].text = string.Format("+{0}", ConstFunctions.GetStringWith3Dot(AddValue));

		// Count of pending level-ups for this stat.
		Label_Up_Stat_[statindex].text = ConstFunctions.GetStringWith3Dot(AddStat_[statindex]);
	}

	private void Refresh_CurStat()
	{

	}

	private void Refresh_LeftGold()
	{
		// Redraws the local balance after every reservation, refund or reset.
		Label_LeftGold_.text = ConstFunctions.GetStringWith3Dot(LeftGold_);
	}
}
