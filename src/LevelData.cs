/*
 * Holds one level's row of integer stats, indexed by LEVEL_STAT_INDEX, with a required-gold
 * accessor.
 */
using UnityEngine;

public class LevelData
{
	public int[] LevelStat_ = new int[(int)LEVEL_STAT_INDEX.COUNT];

	public void Init()
	{
		for(int i = 0; i < (int)LEVEL_STAT_INDEX.COUNT; i++)
		{
			LevelStat_[i] = 0;
		}
	}

	public int GetNeedGold()
	{
		return LevelStat_[(int)LEVEL_STAT_INDEX.NEED_GOLD];
	}
}
