/*
 * Checks the level table and the player's saved data without loading a scene. The constructor
 * calls Fresh.Start, so every test gets a fresh engine and fresh singletons. The level tests read
 * the shipped table through LevelManager. The player tests go through PlayerManager and the saved
 * settings.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BuildTests
{
    public BuildTests() => Fresh.Start();

    [Fact]
    public void LevelTableLoadsWithItsSums()
    {
        LevelManager levels = BaseSingleton<LevelManager>.Instance;
        levels.LoadLevels();
        Assert.NotNull(levels.GetLevelData(5));
        // The shipped table stops at level 5, and level 0 is not a row, so both lookups must give
        // null.
        Assert.Null(levels.GetLevelData(6));
        Assert.Null(levels.GetLevelData(0));
        // Panel_Upgrade pays for levels 2 and 3 with Get_NeedGold(2, 4) and gains their stat column.
        Assert.Equal(100 + 300, levels.Get_NeedGold(2, 4));
        // A range that starts at its own end covers no levels, so it costs nothing.
        Assert.Equal(0, levels.Get_NeedGold(4, 4));
        Assert.Equal(20 + 30, levels.Get_UpStatValue(2, 4, STAT_INDEX.HP));
        Assert.Equal(10 + 15, levels.Get_UpStatValue(2, 4, STAT_INDEX.POWER));
        // The range 2 to 3 covers level 2 only, so this is that row's critical column alone.
        Assert.Equal(200, levels.Get_UpStatValue(2, 3, STAT_INDEX.CRI_RATE));
    }

    [Fact]
    public void LevelZeroEndsTheTableAndARepeatedLevelKeepsTheFirstRow()
    {
        string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", "TextData", "ac_levels.json");
        string shipped = File.ReadAllText(file);
        string Row(int level, int gold) => $"{{\"LEVEL\":\"{level}\",\"HP\":\"1\",\"POWER\":\"1\",\"DEFENSE\":\"1\",\"CRI_RATE\":\"1\",\"SKILL_VALUE\":\"1\",\"REQUIRED_GOLD\":\"{gold}\"}}";
        // Two rows claim level 2, and a level-0 row comes before level 3. The expected result is
        // that the first level-2 row wins (100, not 999), that nothing after level 0 is read, and
        // that an ERROR line is printed.
        File.WriteAllText(file, $"[{Row(1, 0)},{Row(2, 100)},{Row(2, 999)},{Row(0, 0)},{Row(3, 300)}]");
        try
        {
            LevelManager levels = BaseSingleton<LevelManager>.Instance;
            string log = Fresh.Printed(levels.LoadLevels);
            Assert.Equal(100, levels.GetLevelData(2).GetNeedGold());
            Assert.Null(levels.GetLevelData(3));
            Assert.Contains("ERROR", log);
        }
        finally { File.WriteAllText(file, shipped); }
    }

    [Fact]
    public void FirstLoadWritesTheStartingStatsAndKeepsWhatChanged()
    {
        PlayerManager player = Fresh.Player;
        player.Load();
        Assert.Equal(100, player.CurGold_);
        Assert.Equal(100, player.GetCurStat((int)StatIndex.Power));
        Assert.Equal(100, player.GetCurStat((int)StatIndex.Health));
        Assert.Equal(1, player.Level_[(int)StatIndex.Critial]);
        player.AddCurGold(50);
        player.StatValue_[(int)StatIndex.Defense] = 300;
        player.SaveCurStat();

        // A second PlayerManager loads what SaveCurStat stored. Gold must come back as 100 + 50 =
        // 150, the changed defense as 300, and the untouched power as its starting 100.
        PlayerManager again = new PlayerManager();
        again.Load();
        Assert.Equal(150, again.CurGold_);
        Assert.Equal(300, again.StatValue_[(int)StatIndex.Defense]);
        Assert.Equal(100, again.StatValue_[(int)StatIndex.Power]);
    }

    [Fact]
    public void SkillNeeds30Then60Then100()
    {
        PlayerManager player = Fresh.Player;
        // The 45 points given are expected to be capped at the first threshold of 30.
        Assert.Equal(30, player.Add_SkillPoint(45));
        Assert.True(player.IsCanUseSkill());
        player.UseSkill();
        Assert.Equal(60, player.SkillPoint_Full_);
        // 59 is one short of the new threshold of 60, so the skill is not ready.
        player.Add_SkillPoint(59);
        Assert.False(player.IsCanUseSkill());
        player.UseSkill();
        Assert.Equal(100, player.SkillPoint_Full_);
        player.UseSkill();
        // After 100 the threshold stays at 100.
        Assert.Equal(100, player.SkillPoint_Full_);
    }
}
