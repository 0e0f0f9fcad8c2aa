/*
 * Follows startup through its scenes: the intro hands over to the lobby, and the lobby's start
 * button opens the game scene; the constructor resets state before each test.
 */
using UnityEngine;
using Xunit;

// The start as the program joins it: intro, store, lobby, game.
public class StartTests
{
    public StartTests() => Fresh.Start();

    [Fact]
    public void IntroFadesInStartsTheStoreAndLoadsTheLobby()
    {
        string log = Fresh.Printed(() =>
        {
            Engine.LoadNow("scIntro");
            Fresh.Wait(1.5f);
            Assert.Equal("scIntro", Engine.Scene);
            // Halfway through the fade the intro is still loaded; 2 s later the movie and store
            // inventory events are logged and the lobby shows high score 0 and gold 100.
            Assert.InRange(Fresh.Find<UITexture>("IntroView").alpha, 0.3f, 0.7f);
            Fresh.Wait(2f);
        });
        Assert.Contains("[movie]", log);
        Assert.Contains("queryInventorySucceededEvent", log);
        Assert.Equal("scLobby", Engine.Scene);
        Assert.NotNull(BaseSingleton<LevelManager>.Instance.GetLevelData(2));
        Assert.Equal("0", Fresh.Find<UILabel>("HighScore").text);
        Assert.Equal("100", Fresh.Find<UILabel>("Gold").text);
    }

    [Fact]
    public void StartGameFromTheLobbyShowsTheTutorialOnTheFirstGame()
    {
        Engine.LoadNow("scLobby");
        Fresh.Wait(0.1f);
        Engine.FindAny("UIMgr").SendMessage("OnBTN_StartGame");
        Fresh.Wait(0.1f);
        Assert.Equal("newPublicMain", Engine.Scene);
        Assert.True(Engine.FindAny("Tutorial").activeSelf);
        Assert.False(Fresh.Player.GameRunning_);
        Assert.Equal("100", Fresh.Find<UILabel>("HP").text);
    }
}
