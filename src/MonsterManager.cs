using UnityEngine;

public class MonsterManager : MonoBehaviour
{
	public void startMonsterGen()
	{
	}

	public void DestroyAllEnemies()
	{
	}
}
