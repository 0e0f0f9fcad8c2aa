/*
 * Plays the game scene through the same entry points the running game uses. Taps go in as
 * EasyTouch gestures, monsters come from the scene's prefab, and time moves only through
 * Fresh.Wait. The constructor loads the scene for every test. Run covers the countdown, and Spawn
 * places still monsters that the manager's list tracks. Assertions then read the hero, the UI
 * labels, the player singleton and the saved settings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game scene as the program joins it: touches, monsters, waves, hits, death, skill, score.
public class GameTests
{
    readonly UIMgrInGame ui;
    readonly Musa musa;
    readonly MonsterManager monsters;

    public GameTests()
    {
        Fresh.Start();
        Engine.LoadNow("newPublicMain");
        Fresh.Wait(0.1f);
        ui = Fresh.Find<UIMgrInGame>("UIMgrInGame");
        musa = ui.Musa_;
        monsters = Fresh.Find<MonsterManager>("MonsterManager");
    }

    // The countdown without the monster generator, so the test places the monsters itself.
    void Run()
    {
        ui.PlayGame();
        // 4.1 s covers the four one-second countdown steps, so the game is running when the test
        // continues.
        Fresh.Wait(4.1f);
    }

    // Placed monsters stand still; at 1.2 they are in the blade's reach and clear of the hero's body.
    Monster Spawn(float x, int hp = 200)
    {
        GameObject go = (GameObject)Object.Instantiate(monsters.Prefab_Monster_, new Vector3(x, 0f, 0f), Quaternion.identity);
        Monster m = go.GetComponent<Monster>();
        // The monster is registered with the manager by hand, so code that walks Monsters_ (the
        // skill, the wave count) sees it.
        m.Manager_ = monsters;
        m.HP = hp;
        m.Speed_ = 0f;
        monsters.Monsters_.Add(m);
        return m;
    }

    /// <summary>
    /// Screen.width is 1280, so x = 200 is left of the middle and x = 1000 is right of it.
    /// </summary>
    static void Tap(float x) => EasyTouch.Touch(new Gesture { position = new Vector2(x, 300f) });
    /// <summary>
    /// Searches every live component in the engine, not just one scene object.
    /// </summary>
    static T[] All<T>() where T : Component => Engine.Components().OfType<T>().ToArray();

    [Fact]
    public void TutorialOnTheFirstGameOnlyThenWavesFromBothSides()
    {
        // The first game shows the tutorial. The reload shows that the second game skips it and
        // starts after the countdown.
        Assert.True(ui.tutorial.activeSelf);
        Engine.LoadNow("newPublicMain");
        Fresh.Wait(4.1f);
        Assert.False(Engine.FindAny("Tutorial").activeSelf);
        Assert.True(Fresh.Player.GameRunning_);
        // By 5.7 s wave 1 must have two monsters. A negative product of their x positions means
        // they stand on opposite sides of the hero.
        Fresh.Wait(1.6f);
        MonsterManager generator = Fresh.Find<MonsterManager>("MonsterManager");
        Assert.Equal("1", Fresh.Find<UILabel>("Wave").text);
        Assert.Equal(2, generator.Monsters_.Count);
        Assert.True(generator.Monsters_[0].transform.position.x * generator.Monsters_[1].transform.position.x < 0);
    }

    [Fact]
    public void TapFacesTheTouchedSideStrikesTheMonsterThereAndScoresItsDeath()
    {
        Run();
        Monster left = Spawn(-1.2f), right = Spawn(1.2f, 1);
        string log = Fresh.Printed(() => { Tap(200f); Fresh.Wait(0.4f); });
        // A forward z of -1 means the hero turned toward the left tap.
        Assert.Equal(-1f, musa.transform.forward.z, 3);
        Assert.Contains("[sound] swing_", log);
        Assert.Equal(200 - musa.CurrentPower_, left.HP);
        Assert.Equal(musa.CurrentPower_.ToString(), All<Effect_Damage>().Single().Label_Damage_.text);
        // Only the monster on the tapped side is struck; the 1-HP one on the right is untouched.
        Assert.Equal(1, right.HP);
        // The 0.3 s gap lets the first swing finish before the second tap.
        Fresh.Wait(0.3f);
        Tap(1000f);
        Fresh.Wait(0.4f);
        Assert.True(right == null);
        Assert.Equal(100, Fresh.Player.GetScore());
        Assert.Equal("100", ui.Label_Score_.text);
        // Both swings hit something, so the combo counts 2.
        Assert.Equal(2, musa.Combo_);
    }

    [Fact]
    public void CriticalHitsAddHalfThePowerAndShowTheCriticalPopUp()
    {
        Run();
        Spawn(1.2f, 10000);
        Tap(1000f);
        Fresh.Wait(0.4f);
        // Without the critical stat, power stays in 80..100.
        Assert.InRange(musa.CurrentPower_, 80, 100);
        Assert.Empty(All<Effect_Critical>());
        Fresh.Player.StatValue_[(int)StatIndex.Critial] = 10000;
        Fresh.Wait(0.3f);
        Tap(1000f);
        Fresh.Wait(0.4f);
        // With the critical stat raised, power must fall in 120..150, which is 1.5 times the
        // normal range.
        Assert.InRange(musa.CurrentPower_, 120, 150);
        Assert.Single(All<Effect_Critical>());
    }

    [Fact]
    public void ComboPopUpFromTheTenthHitAndMissWhenNothingWasHit()
    {
        Run();
        musa.Combo_ = 8;
        // The ninth hit shows no pop-up; the tenth does.
        musa.OnHit();
        Assert.Empty(All<Effect_Combo>());
        musa.OnHit();
        Fresh.Wait(0.1f);
        Assert.Equal("Combo [06ff00]10", All<Effect_Combo>().Single().GetComponent<UILabel>().text);
        // 3.5 s lets the combo pop-up leave, so the next one found is the miss.
        Fresh.Wait(3.5f);
        Tap(1000f);
        Fresh.Wait(0.4f);
        Assert.Equal("[ff0000]MISS", All<Effect_Combo>().Single().GetComponent<UILabel>().text);
        Assert.Equal(0, musa.Combo_);
    }

    [Fact]
    public void MonstersLeftAloneKillTheHeroAndTheBestScoreIsSaved()
    {
        Run();
        // At 0.8 the monster touches the hero, as in the contact test in EngineTests.
        Spawn(0.8f);
        Fresh.Player.AddScore(500);
        Fresh.Wait(0.1f);
        Assert.Equal("70", musa.lbHp.text);
        string log = Fresh.Printed(() => Fresh.Wait(6.1f));
        // Each contact costs 30, so two more in 6.1 s take 70 to 10, and the bar fill 0.1 is 10 of
        // 100. At that level the heartbeat loop and the damage overlay are expected.
        Assert.Equal("10", musa.lbHp.text);
        Assert.Equal(0.1f, musa.fsHpBar.fillAmount, 3);
        Assert.Contains("[sound loop] heart_beat", log);
        Assert.True(musa.textureDamaged.enabled);
        Fresh.Wait(3f);
        Assert.Equal("0", musa.lbHp.text);
        Assert.False(ui.objResult.activeSelf);
        Fresh.Wait(3.1f);
        // The result panel appears only after about 3 s more, and the best score of 500 is saved
        // by then.
        Assert.True(ui.objResult.activeSelf);
        Assert.Equal(500, PlayerPrefs.GetInt(ConstValues.HIGH_SCORE_));
    }

    [Fact]
    public void ALowerScoreKeepsTheBest()
    {
        Fresh.Player.SaveHighScore(1000);
        Fresh.Player.AddScore(500);
        // OnDie is called without playing, so only the saving rule is checked: a score of 500 must
        // not replace a saved 1000.
        musa.OnDie();
        Assert.Equal(1000, PlayerPrefs.GetInt(ConstValues.HIGH_SCORE_));
    }

    [Fact]
    public void KillsFillTheGaugeAndTheSkillKillsEveryMonster()
    {
        Run();
        // One tap reaches all three 1-HP monsters at 1.2, and the three kills fill the first gauge
        // of 30.
        for (int i = 0; i < 3; i++) Spawn(1.2f, 1);
        Tap(1000f);
        Fresh.Wait(0.4f);
        Assert.Equal("Icon_Skill", ui.Sprite_Skill_Button_.spriteName);
        // These two stand at ±5, out of the blade's reach, so only the skill can kill them.
        Spawn(5f);
        Spawn(-5f);
        EasyTouch.Touch(new Gesture { pickObject = ui.Sprite_Skill_Button_.gameObject });
        // The light goes dark at once, and the next threshold becomes 60.
        Assert.Equal(0f, ui.Light_[0].intensity);
        Assert.Equal(60, Fresh.Player.SkillPoint_Full_);
        Fresh.Wait(1f);
        Assert.Empty(monsters.Monsters_);
        // Five kills at 100 each give 500.
        Assert.Equal(500, Fresh.Player.GetScore());
        Assert.Equal(0f, ui.Light_[0].intensity);
        Fresh.Wait(0.7f);
        // The light stays dark at 1 s and is back by 1.7 s.
        Assert.Equal(1f, ui.Light_[0].intensity);
    }

    [Fact]
    public void ScoreNumberMovesAlongItsPathThenReportsToThePanel()
    {
        ScoreEffectManager.instance.Add(Vector3.zero);
        Fresh.Wait(1.6f);
        // After 1.6 s the number must have reached the panel and added 100.
        Assert.Equal(100, Fresh.Find<ScorePanelUI>("ScorePanel").getScore());

        GameObject go = (GameObject)Object.Instantiate(Resources.Load("Effect_UI/02_ScoreNumber"));
        ScoreNumberUI number = go.GetComponent<ScoreNumberUI>();
        int reported = -1;
        // The callback is replaced, so the test sees the value the number reports itself.
        number.RunScore = score => reported = score;
        number.AddTransPosition(new Vector3(100f, 0f, 0f));
        number.AddTransPosition(new Vector3(100f, 200f, 0f));
        number.DoEffect();
        Fresh.Wait(0.25f);
        // After 0.25 s the number is at the first path point, and it has not reported yet.
        Assert.Equal(100f, go.transform.localPosition.x, 0);
        Assert.Equal(-1, reported);
        Fresh.Wait(0.3f);
        // After 0.55 s it must have reached the end of its path, reported 0 and destroyed itself.
        Assert.Equal(0, reported);
        Assert.True(go == null);
    }
}
