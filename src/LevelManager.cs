/*
 * Loads the level table from a JSON text resource into a map keyed by level number. It then
 * answers row lookups and range sums of gold and stat gains over that table.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class LevelManager:BaseSingleton<LevelManager>
{
	/// <summary>
	/// Keyed by each row's LEVEL value; when a level repeats, the first row read is kept.
	/// </summary>
	private Dictionary<int, LevelData> LevelStatList_ = new Dictionary<int, LevelData>();
	private bool bLoaded_;

	public void LoadLevels()
	{
		// Later calls return at once, so the resource is parsed only once per instance.
		if(bLoaded_)
			return;
		
		TextAsset levelTextAsset = Resources.Load("TextData/ac_levels") as TextAsset;
		
		JSONNode js = JSONNode.Parse(levelTextAsset.text);
		
		for(int i = 0; i < js.Count; ++i)
		{
			LevelData CurData = new LevelData();
			
			CurData.LevelStat_[(int)LEVEL_STAT_INDEX.LEVEL] = System.Convert.ToInt32((string)js[i]["LEVEL"]);
			CurData.LevelStat_[(int)LEVEL_STAT_INDEX.HP] = System.Convert.ToInt32((string)js[i]["HP"]);
			CurData.LevelStat_[(int)LEVEL_STAT_INDEX.POWER] = System.Convert.ToInt32((string)js[i]["POWER"]);
			CurData.LevelStat_[(int)LEVEL_STAT_INDEX.DEFENSE] = System.Convert.ToInt32((string)js[i]["DEFENSE"]);
			CurData.LevelStat_[(int)LEVEL_STAT_INDEX.CRI_RATE] = System.Convert.ToInt32((string)js[i]["CRI_RATE"]);
			CurData.LevelStat_[(int)LEVEL_STAT_INDEX.SKILL_VALUE] = System.Convert.ToInt32((string)js[i]["SKILL_VALUE"]);
			// The JSON field REQUIRED_GOLD is stored in the NEED_GOLD column.
			CurData.LevelStat_[(int)LEVEL_STAT_INDEX.NEED_GOLD] = System.Convert.ToInt32((string)js[i]["REQUIRED_GOLD"]);
			
			// A row whose level is 0 ends loading, so any rows after it are ignored.
			if(CurData.LevelStat_[(int)LEVEL_STAT_INDEX.LEVEL] == 0)
				break;
			
			if(LevelStatList_.ContainsKey(CurData.LevelStat_[(int)LEVEL_STAT_INDEX.LEVEL]))
			{
				// A duplicate level is logged and skipped, keeping the earlier row.
				Debug.LogError(string.Format("동일한 인덱스가 존재 합니다.{0}",CurData.LevelStat_[(int)LEVEL_STAT_INDEX.LEVEL]));
				continue ;
			}
			
			LevelStatList_.Add(CurData.LevelStat_[(int)LEVEL_STAT_INDEX.LEVEL], CurData);
		}
		
		bLoaded_ = true;
	}

	public LevelData GetLevelData(int level)
	{
		// Returns null for a level not in the table; callers treat this as the stat being at its
		// cap.
		if(!LevelStatList_.ContainsKey(level))
			return null;

		return LevelStatList_[level];
	}

	public int Get_NeedGold(int from, int to)
	{
		int result = 0;

		// Half-open range from `from` to `to` minus 1, skipping levels missing from the table;
		// e.g. (3, 5) sums levels 3 and 4, and from >= to gives 0.
		for(int i = from; i < to; i++)
		{
			if(!LevelStatList_.ContainsKey(i))
				continue;

			result += LevelStatList_[i].GetNeedGold();
		}

		return result;
	}

	public int Get_UpStatValue(int from, int to, int stat)
	{
		int result = 0;
		
		for(int i = from; i < to; i++)
		{
			if(!LevelStatList_.ContainsKey(i))
				continue;
			
			// Adds column `stat` of each level row over the same half-open range as Get_NeedGold.
			result += LevelStatList_[i].LevelStat_[stat];
		}
		
		return result;
	}
}
