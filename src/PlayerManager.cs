/*
 * Singleton holding the player's saved profile (high score, gold stored under ABILITY_POINT_, and
 * each stat's level and value) and the state of the current run (running flag, skill gauge and
 * stage score). Load runs once: it zeroes everything, seeds PlayerPrefs with defaults on first
 * launch, then reads the stored values. GetCurStat and AddCurGold trigger Load on demand, and the
 * save methods do nothing before Load has finished.
 */
using UnityEngine;
using Prime31;

//주인공이 갖는 데이터를 주고 관련 메소드 갖음.
public class PlayerManager : BaseSingleton<PlayerManager> {
    
    public SCENE_INDEX SCENE_INDEX_;
    bool LoadFinish_;

    public int HighScore_;
    public int CurGold_;
    public int Bought_RemoveADD_;
    public int Review_Finish_;

    /// <summary>
    /// Both arrays are sized by StatIndex.MAX, and Load reads the ConstValues key arrays up to that
    /// length, so those arrays need at least MAX entries.
    /// </summary>
    public int[] Level_ = new int[(int)StatIndex.MAX];

    public int[] StatValue_ = new int[(int)StatIndex.MAX];

    public bool GameRunning_;
    public int SkillPoint_;
    /// <summary>
    /// Capacity of the skill gauge; UseSkill raises it and ResetSkillPoint returns it to the first
    /// step.
    /// </summary>
    public int SkillPoint_Full_ = ConstValues.SkillPointFull_[0];
    public int UseSkillCount_;

    public int ThisStageScore_;

    /// <summary>
    /// Zeroes the profile and resets the run state. It is called only from Load, before the stored
    /// values are read.
    /// </summary>
    void Init()
    {
        HighScore_ = 0;
        CurGold_ = 0;
        UseSkillCount_ = 0;
        Bought_RemoveADD_ = 0;
        Review_Finish_ = 0;
        for (int idx = 0, max = (int)StatIndex.MAX; idx < max; ++idx)
        {
            Level_[idx] = 0;
            StatValue_[idx] = 0;
        }
        InitForGame();
    }
    void MakePlayerInfo()
    {
        // First launch seeds 100 gold, 100 Health and Power, 0 Defense and Critial, level 1 for
        // each of these, and a high score of 0. It then sets the flag, so the seeding happens
        // once. Stats with no stored key read as 0, the PlayerPrefs default.
        if (PlayerPrefs.GetInt(ConstValues.ABILITY_INIT_) == 0)
        {
            PlayerPrefs.SetInt(ConstValues.ABILITY_POINT_, 100);
            PlayerPrefs.SetInt(ConstValues.STAT_STRING_[(int)StatIndex.Health], 100);
            PlayerPrefs.SetInt(ConstValues.STAT_STRING_[(int)StatIndex.Power], 100);
            PlayerPrefs.SetInt(ConstValues.STAT_STRING_[(int)StatIndex.Defense], 0);
            PlayerPrefs.SetInt(ConstValues.STAT_STRING_[(int)StatIndex.Critial], 0);
            PlayerPrefs.SetInt(ConstValues.LEVEL_STRING_[(int)StatIndex.Health], 1);
            PlayerPrefs.SetInt(ConstValues.LEVEL_STRING_[(int)StatIndex.Power], 1);
            PlayerPrefs.SetInt(ConstValues.LEVEL_STRING_[(int)StatIndex.Defense], 1);
            PlayerPrefs.SetInt(ConstValues.LEVEL_STRING_[(int)StatIndex.Critial], 1);
            PlayerPrefs.SetInt(ConstValues.HIGH_SCORE_, 0);
            PlayerPrefs.SetInt(ConstValues.ABILITY_INIT_, 1);
        }
    }
    
    public void Load()
    {
        if (LoadFinish_)
            return;
        
        Init();
        MakePlayerInfo();

        HighScore_ = PlayerPrefs.GetInt(ConstValues.HIGH_SCORE_);
        CurGold_ = PlayerPrefs.GetInt(ConstValues.ABILITY_POINT_);
        // The loop also reads index 0, whose keys are the empty strings in ConstValues.
        for( int idx = 0; idx < (int)StatIndex.MAX; ++idx )
        {
            Level_[idx] = PlayerPrefs.GetInt(ConstValues.LEVEL_STRING_[idx]);
            StatValue_[idx] = PlayerPrefs.GetInt(ConstValues.STAT_STRING_[idx]);
        }

        LoadFinish_ = true;
    }

    public void SaveCurStat()
    {
        if (false == LoadFinish_)
            return;
        for (int i = 0; i < (int)StatIndex.MAX; ++i)
        {
            PlayerPrefs.SetInt(ConstValues.LEVEL_STRING_[i], Level_[i]);
            PlayerPrefs.SetInt(ConstValues.STAT_STRING_[i], StatValue_[i]);
        }
    }

    public int SaveCurGold()
    {
        if (false == LoadFinish_)
            return 0;

        PlayerPrefs.SetInt(ConstValues.ABILITY_POINT_, CurGold_);
        return CurGold_;
    }

    /// <summary>
    /// Loads on first use, so Musa and the colliders can read stats without calling Load first. An
    /// index outside 0 to MAX-1 throws IndexOutOfRangeException.
    /// </summary>
    public int GetCurStat( int statindex )
    {
        if (false == LoadFinish_)
        {
            Load();
        }
        return StatValue_[statindex];
    }

    public int AddCurGold(int addGold)
    {
        // No check stops the total going negative; the new gold amount is persisted immediately,
        // after the stored gold is loaded (Load runs once) so that a later Load does not undo the gain.
        Load();
        CurGold_ += addGold;
        SaveCurGold();
        return CurGold_;
    }
    /// <summary>
    /// Starting a game resets the gauge and score, while Resume_Game only sets the flag, so a
    /// paused run keeps both.
    /// </summary>
    public void Start_Game()
    {
        GameRunning_ = true;
        InitForGame();
    }

    public void InitForGame()
    {
        ResetSkillPoint();
        ResetScore();
    }

    public void Resume_Game()
    {
        GameRunning_ = true;
    }

    public void Pause_Game()
    {
        GameRunning_ = false;
    }

    //스킬포인트를 획득해서 더해줌. add는 더해질 기력.. 이 스킬포인트가 있어야 스킬 사용 가능..
    public int Add_SkillPoint( int add )
    {
        SkillPoint_ += add;

        // The gauge is clamped to the current capacity, e.g. 25 + 10 with a capacity of 30 gives
        // 30.
        if(SkillPoint_ > SkillPoint_Full_)
        {
            SkillPoint_ = SkillPoint_Full_;
        }
        
        return SkillPoint_;
    }

    public void ResetSkillPoint()
    {
        SkillPoint_Full_ = ConstValues.SkillPointFull_[0];
        UseSkillCount_ = 0;
        SkillPoint_ = 0;
    }

    /// <summary>
    /// Empties the gauge and raises the capacity: 30 before any use, 60 after the first use, 100
    /// after every later one, until ResetSkillPoint.
    /// </summary>
    public void UseSkill()
    {
        UseSkillCount_ += 1;
        SkillPoint_ = 0;
        if ( 1 == UseSkillCount_)
        {
            SkillPoint_Full_ = ConstValues.SkillPointFull_[1];
        }
        else
        {
            SkillPoint_Full_ = ConstValues.SkillPointFull_[2];
        }
    }

    public void ResetScore()
    {
        ThisStageScore_ = 0;
    }

    public void AddScore(int addScore)
    {
        ThisStageScore_ += addScore;
    }

    public int GetScore()
    {
        return ThisStageScore_;
    }

    /// <summary>
    /// Returns true once the gauge reaches capacity; with a capacity of 30, exactly 30 points is
    /// enough.
    /// </summary>
    public bool IsCanUseSkill()
    {
        if (SkillPoint_ >= SkillPoint_Full_) return true;
        return false;
    }

    /// <summary>
    /// Overwrites the high score without checking; Musa.OnDie compares the scores before calling
    /// this.
    /// </summary>
    public void SaveHighScore( int score )
    {
        HighScore_ = score;
        PlayerPrefs.SetInt(ConstValues.HIGH_SCORE_, HighScore_);
    }
}
