using Prime31;
using UnityEngine;
using Xunit;

// The lobby through the Android plug-ins' stand-ins and the messages the engine sends.
public class LobbyTests
{
    public LobbyTests() => Fresh.Start();

    static UiMgr Lobby()
    {
        Engine.LoadNow("scLobby");
        Fresh.Wait(0.1f);
        return Fresh.Find<UiMgr>("UIMgr");
    }

    [Fact]
    public void IntroRecordsAnOwnedRemoveAdsAndTheLobbyHidesItsButton()
    {
        GoogleIAB.OwnForTest("com.sh.remove_ad");
        Engine.LoadNow("scIntro");
        Fresh.Wait(3.5f);
        Assert.Equal("scLobby", Engine.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt(ConstValues.ANDROID_BOUGHT_));
        Assert.False(Engine.FindAny("RemoveAdButton").activeSelf);
    }

    [Fact]
    public void UpgradePreviewsAppliesAndRefuses()
    {
        Lobby();
        Panel_Upgrade panel = Fresh.Find<Panel_Upgrade>("Panel_Upgrade");
        // The starting 100 plus 300 makes 400. Two power levels cost 100 + 300, which leaves 0 and
        // adds 10 + 15 = 25.
        Fresh.Player.AddCurGold(300);
        panel.Init();
        panel.OnBTN_PW_UP();
        panel.OnBTN_PW_UP();
        Assert.Equal("0", panel.Label_LeftGold_.text);
        Assert.Equal("+25", panel.Label_AddValue_[STAT_INDEX.POWER].text);
        // With no gold left, the HP pick is refused.
        panel.OnBTN_HP_UP();
        Assert.Equal("0", panel.Label_Up_Stat_[STAT_INDEX.HP].text);
        // Stepping power back refunds level 3's 300.
        panel.OnBTN_PW_DOWN();
        Assert.Equal("300", panel.Label_LeftGold_.text);
        panel.OnBTN_Def_UP();
        panel.OnBTN_Apply();
        Assert.Equal(2, Fresh.Player.Level_[STAT_INDEX.POWER]);
        Assert.Equal(110, Fresh.Player.StatValue_[STAT_INDEX.POWER]);
        Assert.Equal(200, Fresh.Player.StatValue_[STAT_INDEX.DEFENSE]);
        // Power level 2 gives 100 + 10 = 110. Gold is 400 less 100 each for the power and defense
        // level-2 picks, so 200 is saved.
        Assert.Equal(200, PlayerPrefs.GetInt(ConstValues.ABILITY_POINT_));
        Assert.Equal(110, PlayerPrefs.GetInt(ConstValues.STAT_STRING_[STAT_INDEX.POWER]));

        // Gold spent elsewhere after the picks: apply drops every pick.
        panel.OnBTN_HP_UP();
        // Gold now sits below the 100 that the HP pick costs.
        Fresh.Player.CurGold_ = 50;
        panel.OnBTN_Apply();
        Assert.Equal(1, Fresh.Player.Level_[STAT_INDEX.HP]);
        Assert.Equal("0", panel.Label_Up_Stat_[STAT_INDEX.HP].text);
        Assert.Equal("50", panel.Label_LeftGold_.text);

        // At the table's top, + does nothing.
        Fresh.Player.CurGold_ = 100000;
        // Level 5 is the table's last row, so there is no price to show.
        Fresh.Player.Level_[STAT_INDEX.CRI_RATE] = 5;
        panel.Init();
        panel.OnBTN_Cri_UP();
        Assert.Equal("0", panel.Label_Up_Stat_[STAT_INDEX.CRI_RATE].text);
        Assert.Equal("-", panel.Label_NeedGold_[STAT_INDEX.CRI_RATE].text);
    }

    [Fact]
    public void RemoveAdsPurchaseUnpaidPaidAndAlreadyOwned()
    {
        UiMgr ui = Lobby();
        BaseSingleton<StoreManager>.Instance.Init();
        ui.OnBTN_BuyRemoveAd();
        Fresh.Wait(0.1f);
        Assert.Equal(100, Fresh.Player.CurGold_);
        Assert.False(BaseSingleton<ETCInfoManager>.Instance.IsRemoveAdd());

        GoogleIAB.SellForTest("com.sh.remove_ad");
        ui.OnBTN_BuyRemoveAd();
        Fresh.Wait(0.1f);
        // A paid purchase adds 20000 gold.
        Assert.Equal(20100, Fresh.Player.CurGold_);
        Assert.True(BaseSingleton<ETCInfoManager>.Instance.IsRemoveAdd());
        Lobby();
        Assert.False(Engine.FindAny("RemoveAdButton").activeSelf);

        // Owned at the store but not recorded here (a reinstall): restored once.
        PlayerPrefs.SetInt(StoreManager.BUY_STRING_, 0);
        ui = Fresh.Find<UiMgr>("UIMgr");
        ui.OnBTN_BuyRemoveAd();
        Fresh.Wait(0.1f);
        ui.OnBTN_BuyRemoveAd();
        Fresh.Wait(0.1f);
        Assert.Equal(40100, Fresh.Player.CurGold_);
        Assert.Equal(1, PlayerPrefs.GetInt(StoreManager.BUY_STRING_));
    }

    [Fact]
    public void ReviewPaysOncePerTapAndInOrder()
    {
        UiMgr ui = Lobby();
        string log = Fresh.Printed(() =>
        {
            // A pause and resume before the tap pays nothing.
            Engine.Pause(true);
            Engine.Pause(false);
            ui.OnBTN_ClickReview();
            Engine.Pause(true);
            Engine.Pause(false);
            Engine.Pause(true);
            Engine.Pause(false);
        });
        Assert.Contains("[open url] " + ConstValues.Review_URL_, log);
        // Only the pause and resume right after the tap pay, 2000 in all, and the further cycle
        // adds nothing.
        Assert.Equal(2100, Fresh.Player.CurGold_);
        Assert.False(ui.ReviewButton_.activeSelf);

        // The next lobby shows the button again with a download prompt, which pays 3000 (2100 to
        // 5100) and then stays hidden.
        ui = Lobby();
        Assert.True(ui.ReviewButton_.activeSelf);
        Assert.StartsWith("DownLoad Baccarat", ui.ReviewButton_.GetComponentInChildren<UILabel>().text);
        ui.OnBTN_ClickReview();
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(5100, Fresh.Player.CurGold_);
        Assert.False(Lobby().ReviewButton_.activeSelf);
    }

    [Fact]
    public void ReminderAndBackKey()
    {
        Lobby();
        string log = Fresh.Printed(() => Engine.Pause(true));
        // 86400 s is one day. The reminder's id is saved, and resuming must cancel that same id.
        Assert.Contains("scheduled in 86400 s", log);
        int id = PlayerPrefs.GetInt(ConstValues.COMEBACK_NOTI_);
        Assert.Contains("[notification] #" + id + " cancelled", Fresh.Printed(() => Engine.Pause(false)));

        Engine.PressKey(KeyCode.Escape);
        // A first Escape shows a toast.
        Assert.Contains("[toast]", Fresh.Printed(() => Fresh.Wait(2.1f)));
        // This press comes 2.1 s after the first and must not quit. The next press, 1.5 s later,
        // must quit.
        Engine.PressKey(KeyCode.Escape);
        Fresh.Wait(1.5f);
        Assert.False(Engine.Quit);
        Engine.PressKey(KeyCode.Escape);
        Fresh.Wait(0.1f);
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void AddGoldEffectGoldPopUpAndExitPopUp()
    {
        UiMgr ui = Lobby();
        Fresh.Player.AddCurGold(2000);
        ui.Show_AddGold(2000);
        // 100 + 2000 gives "2,100"; Fresh.Start sets the invariant culture, so the separator is a
        // comma.
        Assert.Equal("2,100", ui.Panel_Upgrade_.Label_LeftGold_.text);
        Effect_AddGold effect = Object.FindObjectOfType(typeof(Effect_AddGold)) as Effect_AddGold;
        Assert.Equal("2,000", effect.Label_AddGold_.text);
        Fresh.Wait(0.8f);
        // The effect rises into 100..250 by 0.8 s and is destroyed by 1.6 s.
        Assert.InRange(effect.transform.localPosition.y, 100f, 250f);
        Fresh.Wait(0.8f);
        Assert.True(effect == null);

        ui.Show_Gold_Popup(3000);
        Assert.Equal("3,000", ui.Panel_Popup_.GoldAmount_.text);
        ui.Panel_Popup_.OnBTN_Close();
        Assert.False(ui.Panel_Popup_.gameObject.activeSelf);

        Popup_Exit exit = Fresh.Find<Popup_Exit>("Popup_Exit");
        exit.gameObject.SetActive(true);
        // Cancel only hides the exit pop-up; OK quits.
        exit.onClickCancel();
        Assert.False(exit.gameObject.activeSelf);
        exit.onClickOK();
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void GamePauseResumeRestartExitBackKeyAndBackground()
    {
        Engine.LoadNow("newPublicMain");
        Fresh.Wait(0.1f);
        UIMgrInGame ui = Fresh.Find<UIMgrInGame>("UIMgrInGame");
        // Confirming the tutorial lets the 4 s countdown run.
        ui.onTutorialChecked();
        Fresh.Wait(4.1f);
        // Going to the background stops the game and opens the menu.
        Engine.Pause(true);
        Fresh.Wait(1f);
        Assert.False(Fresh.Player.GameRunning_);
        Assert.True(ui.objMenu.activeSelf);
        ui.OnBTN_Resume();
        // Resuming restarts the 4 s countdown, so the game is still stopped at 3.9 s and running
        // by 4.1 s.
        Fresh.Wait(3.9f);
        Assert.False(Fresh.Player.GameRunning_);
        Fresh.Wait(0.2f);
        Assert.True(Fresh.Player.GameRunning_);

        // Escape during play also stops the game and opens the menu.
        Engine.PressKey(KeyCode.Escape);
        Fresh.Wait(0.1f);
        Assert.False(Fresh.Player.GameRunning_);
        Assert.True(ui.objMenu.activeSelf);

        ui.OnBTN_ReStart();
        Fresh.Wait(0.1f);
        Assert.Equal("newPublicMain", Engine.Scene);
        // A restart reloads the game scene and counts one retry; Exit then returns to the lobby.
        Assert.Equal(1, BaseSingleton<ETCInfoManager>.Instance.GetRetryCount());
        Fresh.Find<UIMgrInGame>("UIMgrInGame").OnBTN_Exit();
        Fresh.Wait(0.1f);
        Assert.Equal("scLobby", Engine.Scene);
    }
}
