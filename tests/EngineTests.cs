using UnityEngine;
using Xunit;

// The engine stand-in running the game's own scripts: coroutines, tweens, prefabs, triggers, scenes.
public class EngineTests
{
    public EngineTests() => Fresh.Start();

    /// <summary>
    /// Waiting 0.1 s gives the freshly loaded scene three frames, so its scripts have run before
    /// the test reads them.
    /// </summary>
    static UIMgrInGame GameScene()
    {
        Engine.LoadNow("newPublicMain");
        Fresh.Wait(0.1f);
        return Fresh.Find<UIMgrInGame>("UIMgrInGame");
    }

    [Fact]
    public void CountdownShowsReady321ThenStartsTheGame()
    {
        UIMgrInGame ui = GameScene();
        ui.PlayGame();
        string shown = ui.Label_Time_.text;
        // The label is sampled once a second. The expected text is "Ready", then "3", "2" and "1",
        // joined together, and the game must not run before the fourth second ends.
        for (int second = 0; second < 3; second++)
        {
            Fresh.Wait(1f);
            shown += ui.Label_Time_.text;
            Assert.False(Fresh.Player.GameRunning_);
        }
        Fresh.Wait(1f);
        Assert.Equal("Ready321", shown);
        Assert.False(ui.Label_Time_.gameObject.activeSelf);
        Assert.True(Fresh.Player.GameRunning_);
    }

    [Fact]
    public void UpgradePanelSlidesOpenAndShutAndIgnoresPressesWhileMoving()
    {
        Engine.LoadNow("scLobby");
        Fresh.Wait(0.1f);
        Panel_Upgrade panel = Fresh.Find<Panel_Upgrade>("Panel_Upgrade");
        float hidden = panel.transform.localPosition.x;
        panel.OnBTN_Show();
        Fresh.Wait(0.5f);
        // This press comes while the panel is still sliding and is expected to be ignored. After
        // 1.1 s in all, the panel must sit 800 units left of where it started.
        panel.OnBTN_Show();
        Fresh.Wait(0.6f);
        Assert.Equal(hidden - 800f, panel.transform.localPosition.x, 3);
        Assert.True(panel.Upgrade_Shadow_.activeSelf);
        // The next press must slide it back within 1.1 s and hide the shadow.
        panel.OnBTN_Show();
        Fresh.Wait(1.1f);
        Assert.Equal(hidden, panel.transform.localPosition.x, 3);
        Assert.False(panel.Upgrade_Shadow_.activeSelf);
    }

    [Fact]
    public void ComboPopUpShrinksRisesAndIsDestroyed()
    {
        UIMgrInGame ui = GameScene();
        GameObject go = NGUITools.AddChild(ui.Musa_.NGUIEffectRoot_, ui.Musa_.Prefab_EffectCombo_);
        go.GetComponent<Effect_Combo>().SetInit("Combo 10");
        Fresh.Wait(0.1f);
        // At 0.1 s the pop-up is still large. By 1.1 s it has shrunk to scale 1, by 3.0 s it has
        // risen past 290, and by 3.2 s it must be gone.
        Assert.True(go.transform.localScale.x > 4f);
        Assert.Equal("Combo 10", go.GetComponent<UILabel>().text);
        Fresh.Wait(1f);
        Assert.Equal(1f, go.transform.localScale.x, 3);
        Fresh.Wait(1.9f);
        Assert.True(go.transform.localPosition.y > 290f);
        Fresh.Wait(0.2f);
        // A destroyed object compares equal to null, so this checks the pop-up was destroyed.
        Assert.True(go == null);
    }

    [Fact]
    public void MonsterContactCostsPowerLessDefenceAtLeastOneThenThreeSecondsOff()
    {
        UIMgrInGame ui = GameScene();
        Musa musa = ui.Musa_;
        GameObject prefab = Fresh.Find<MonsterManager>("MonsterManager").Prefab_Monster_;
        ((GameObject)Object.Instantiate(prefab, new Vector3(0.8f, 0f, 0f), Quaternion.identity)).GetComponent<Monster>().Power = 40;
        Fresh.Player.StatValue_[(int)StatIndex.Defense] = 2500; // 25 %: 40 - 10
        Fresh.Wait(0.1f);
        // From the starting 100, one contact of 40 - 10 = 30 leaves 70.
        Assert.Equal(70, musa.HP_);
        Fresh.Wait(2.8f);
        // No second contact is charged within 2.9 s of the first.
        Assert.Equal(70, musa.HP_);
        Fresh.Player.StatValue_[(int)StatIndex.Defense] = 20000; // more than the power: still 1
        Fresh.Wait(0.2f);
        // By 3.1 s the next contact is charged, and with defence above the power it still costs 1.
        Assert.Equal(69, musa.HP_);
    }

    [Fact]
    public void SoundManagerIsFoundAgainAfterASceneChange()
    {
        Engine.LoadNow("scLobby");
        Lobby_SoundManager first = Lobby_SoundManager.GetInst;
        Engine.LoadNow("scLobby");
        Lobby_SoundManager second = Lobby_SoundManager.GetInst;
        // Reloading the scene destroys the first manager, so it now equals null. GetInst must then
        // return the new scene's manager, not a stale one.
        Assert.True(first == null);
        Assert.False(second == null);
        Assert.Same(Fresh.Find<Lobby_SoundManager>("Lobby_SoundManager"), second);
    }
}
