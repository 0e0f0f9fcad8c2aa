/*
 * Drives the lobby and in-game service hooks by loading scenes, advancing time with Fresh.Wait or
 * Engine.Step, and checking log text captured by Fresh.Printed plus object and PlayerPrefs state.
 * xUnit builds a new instance per test, so Fresh.Start in the constructor runs before each one.
 * Most tests enter through Lobby.
 */
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

// Ads, offer wall, leaderboard, iOS purchase results, the other-game link and the effects.
public class ServicesTests
{
    public ServicesTests() => Fresh.Start();

    static UiMgr Lobby()
    {
        // Lets 0.1 s pass after loading so the UiMgr found belongs to the new lobby.
        Engine.LoadNow("scLobby");
        Fresh.Wait(0.1f);
        return Fresh.Find<UiMgr>("UIMgr");
    }

    [Fact]
    public void AnAdShownInTheGamePausesItUnlessTheResultIsUp()
    {
        Engine.LoadNow("newPublicMain");
        UIMgrInGame ui = Fresh.Find<UIMgrInGame>("UIMgrInGame");
        ui.PlayGame();
        Fresh.Wait(4.1f);
        // Printed runs the ad-open handler and returns its log; shortly after, play must be paused
        // with the menu open, unless the result panel is up.
        Assert.Contains("[ad] fullscreen ad shown", Fresh.Printed(ui.onAdBannerFullscreenOpen));
        Fresh.Wait(0.1f);
        Assert.False(Fresh.Player.GameRunning_);
        Assert.True(ui.objMenu.activeSelf);

        ui.objMenu.SetActive(false);
        ui.objResult.SetActive(true);
        ui.onAdBannerFullscreenOpen();
        Fresh.Wait(0.1f);
        Assert.False(ui.objMenu.activeSelf);
    }

    [Fact]
    public void LobbyShowsAnAdUnlessRemovedAndSignsInToTheLeaderboard()
    {
        string log = Fresh.Printed(() => Lobby().OnBTN_Rank());
        Assert.Contains("[ad] fullscreen ad shown", log);
        Assert.Contains("LOBBY] Ad displayed.", log);
        // Split gives one piece more than there are occurrences, so two pieces mean exactly one
        // sign-in.
        Assert.Equal(1, log.Split("[social] player signed in").Length - 1);
        Assert.Contains("[social] leaderboard shown", log);
        Assert.True(Ranking.bInit);

        // After ads are bought and removed, a new lobby load must log no ad line.
        PlayerPrefs.SetInt(StoreManager.BUY_STRING_, 1);
        BaseSingleton<ETCInfoManager>.Instance.SetRemoveAdd();
        Assert.DoesNotContain("[ad]", Fresh.Printed(() => Lobby()));
    }

    [Fact]
    public void DirectVideoButtonFollowsTheOfferWallsReadiness()
    {
        UiMgr ui = Lobby();
        // Hidden at 2.1 s, shown by 4.1 s, hidden again 2 s after both offers open.
        Fresh.Wait(2.1f);
        Assert.False(ui.Button_DirectVideo_.activeSelf);
        Fresh.Wait(2f);
        Assert.True(ui.Button_DirectVideo_.activeSelf);
        Assert.True(ui.Particle_DirectVideo_.activeSelf);
        string log = Fresh.Printed(() => { ui.OnBTN_DirectPlay(); ui.OnBTN_Tapjoy(); });
        Assert.Contains("[offers] DirectPlay shown", log);
        Assert.Contains("[offers] OfferWall shown", log);
        Fresh.Wait(2f);
        Assert.False(ui.Button_DirectVideo_.activeSelf);
        Assert.False(ui.Particle_DirectVideo_.activeSelf);
    }

    [Fact]
    public void IosResultsRecordThePurchaseOnlyOnSuccess()
    {
        Lobby();
        GameObject native = Engine.FindAny("iAPManager");
        // Failure strings must leave IOS_BOUGHT_ at 0; only the remove_ad restore sets it to 1.
        native.SendMessage("ResultBuyItem", "failIAP");
        native.SendMessage("ResultRestoreItem", "RestoreFail");
        Assert.Equal(0, PlayerPrefs.GetInt(ConstValues.IOS_BOUGHT_));
        native.SendMessage("ResultRestoreItem", "remove_ad");
        Assert.Equal(1, PlayerPrefs.GetInt(ConstValues.IOS_BOUGHT_));

        Engine.LoadNow("newPublicMain");
        Assert.Null(RevMobMgr.revmob);
    }

    static int AskOtherGame(string reply)
    {
        using OtherGameServer server = new OtherGameServer(reply);
        WWWManager www = BaseSingleton<WWWManager>.Instance;
        www.OnOffURL_ = server.Url + "ShowOnOff.php";
        bool done = false;
        Fresh.Find<UiMgr>("UIMgr").StartCoroutine(www.SelectLinkOtherGame(() => done = true));
        Stopwatch clock = Stopwatch.StartNew();
        // Each pass steps 1/30 s and sleeps 5 ms so the reply can arrive; after 10 s of real time
        // the loop stops and Assert.True fails the test.
        while (!done && clock.ElapsedMilliseconds < 10000)
        {
            Engine.Step(1f / 30f);
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done);
        return www.OnOffLink_;
    }

    [Fact]
    public void OtherGameLinkKeepsTheServersNumberElseZero()
    {
        Lobby();
        // A numeric reply is kept; a non-numeric one such as on gives 0.
        Assert.Equal(1, AskOtherGame("1"));
        Assert.Equal(0, AskOtherGame("on"));
    }

    [Fact]
    public void EffectManagerPlaysAnEffectByNameUnderItsParentThenDestroysIt()
    {
        GameObject prefab = Engine.Prefab(new GameObject("Spark"));
        prefab.AddComponent<ParticleSystem>().duration = 0.5f;
        Engine.RegisterResource("Effect/Spark", prefab);
        Transform parent = new GameObject("Parent").transform;

        // Play parents the spawn to the given transform, or to EffectManager's own when none is
        // passed, and returns null for an unknown path.
        ParticleSystem ps = EffectManager.instance.Play("Effect/Spark", new Vector3(1f, 2f, 0f), parent);
        Assert.Same(parent, ps.transform.parent);
        Assert.Equal(2f, ps.transform.position.y);
        Assert.Null(EffectManager.instance.Play("Effect/None", Vector3.zero, null));
        ParticleSystem loose = EffectManager.instance.Play("Effect/Spark", Vector3.zero, null);
        Assert.Same(EffectManager.instance.transform, loose.transform.parent);
        // The particle lasts 0.5 s, so after 0.6 s both copies are destroyed and Unity's == null
        // holds.
        Fresh.Wait(0.6f);
        Assert.True(ps == null && loose == null);
    }

    [Fact]
    public void DamageTextPopsShrinksDriftsUpAndGoes()
    {
        GameObject go = new GameObject("DamageText");
        go.AddComponent<TextMesh>();
        DamageText text = go.AddComponent<DamageText>();
        text.nDamage = 42;
        go.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
        float biggest = 0f;
        // Six 1/30 s frames span 0.2 s: from 0.3 the scale must peak at 0.5 to 0.61 and end at 0.2
        // to 0.31, then the text drifts up to y 0.5 to 1 and is destroyed within a further second.
        for (int i = 0; i < 6; i++)
        {
            Engine.Step(1f / 30f);
            biggest = System.Math.Max(biggest, go.transform.localScale.x);
        }
        Assert.Equal("42", go.GetComponent<TextMesh>().text);
        Assert.InRange(biggest, 0.5f, 0.61f);
        Assert.InRange(go.transform.localScale.x, 0.2f, 0.31f);
        Fresh.Wait(0.3f);
        Assert.InRange(go.transform.position.y, 0.5f, 1f);
        Fresh.Wait(1f);
        Assert.True(go == null);
    }
}
