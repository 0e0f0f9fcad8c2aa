using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 게임이 진행 중일 때 화면 왼쪽, 오른쪽 끝에서 몬스터를 웨이브 단위로 생성함.
// 웨이브의 몬스터가 모두 죽으면 다음 웨이브 (웨이브 번호 + 1 마리)
public class MonsterManager : MonoBehaviour
{
	public GameObject Prefab_Monster_;
	public Musa Musa_;
	public UIMgrInGame UIMgr_;

	public float SpawnX_ = 9.0f;
	public float SpawnSec_ = 1.5f;

	public List<Monster> Monsters_ = new List<Monster>();
	private int Wave_;

	public void startMonsterGen()
	{
		StopAllCoroutines();
		StartCoroutine( GenMonster() );
	}

	IEnumerator GenMonster()
	{
		int left = 0;	// 이번 웨이브에 더 나올 몬스터 수

		while(true)
		{
			yield return null;

			if( !BaseSingleton<PlayerManager>.Instance.GameRunning_ ) continue;

			if(left == 0)
			{
				if(Monsters_.Count > 0) continue;

				Wave_++;
				UIMgr_.RefreshWave(Wave_);
				left = Wave_ + 1;
			}

			// 왼쪽, 오른쪽 번갈아
			float x = (left % 2 == 0) ? -SpawnX_ : SpawnX_;
			GameObject go = Instantiate(Prefab_Monster_, new Vector3(x, 0.0f, 0.0f), Quaternion.identity) as GameObject;
			Monster monster = go.GetComponent<Monster>();
			monster.Manager_ = this;
			Monsters_.Add(monster);
			left--;

			yield return new WaitForSeconds(SpawnSec_);
		}
	}

	// 스킬: 살아있는 몬스터를 모두 죽임 (각각 죽인 것으로 침)
	public void DestroyAllEnemies()
	{
		foreach(Monster monster in Monsters_.ToArray())
			monster.Die();
	}
}
