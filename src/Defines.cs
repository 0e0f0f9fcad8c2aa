/// <summary>
/// Index of PlayerManager.Level_ and StatValue_ and of ConstValues.STAT_STRING_ and LEVEL_STRING_;
/// slot 0 is empty and slot 5 is the skill, so MAX is the arrays' length.
/// </summary>
public enum StatIndex
{
	Power = 1,
	Health,
	Defense,
	Critial,
	MAX = 6,
}

/// <summary>
/// The same stat slots under the upgrade panel's names; int members, since some callers pass them
/// uncast to GetCurStat(int).
/// </summary>
public static class STAT_INDEX
{
	public const int POWER = (int)StatIndex.Power;
	public const int HP = (int)StatIndex.Health;
	public const int DEFENSE = (int)StatIndex.Defense;
	public const int CRI_RATE = (int)StatIndex.Critial;
}

/// <summary>
/// Columns of LevelData.LevelStat_; the stat columns sit at the STAT_INDEX numbers, because
/// Get_UpStatValue reads LevelStat_[stat] with a STAT_INDEX.
/// </summary>
public enum LEVEL_STAT_INDEX
{
	LEVEL = 0,
	POWER = STAT_INDEX.POWER,
	HP = STAT_INDEX.HP,
	DEFENSE = STAT_INDEX.DEFENSE,
	CRI_RATE = STAT_INDEX.CRI_RATE,
	SKILL_VALUE = 5,
	NEED_GOLD,
	COUNT,
}

public enum SCENE_INDEX
{
	INTRO,
	LOBBY,
}

// 게임 씬 사운드. 6, 7, 8은 공격 휘두르는 소리 (MusaAnimationChk에서 랜덤으로 고름)
public enum SOUND_INDEX
{
	CLICK_NORMAL_BUTTON,
	TIME_WARN,
	WAVE_UP,
	SKILL,
	SKILL_FULL_EFFECT,
	MUSA_DAMAGED,
	SWING_1,
	SWING_2,
	SWING_3,
	MUSA_DIE,
}

// 로비 사운드 (Lobby_SoundManager.Clips_ 4개)
public enum SOUND_INDEX_LOBBY
{
	CLICK_NORMAL_BUTTON,
	CLICK_UPGRADE_BUTTON,
	CLICK_UPGRADE_ERROR,
	MOVE_UPGRADE_PANEL,
}

// 점수 이펙트가 끝나면 점수를 넘겨 받음
public delegate void CallbackRunScore(int score);
