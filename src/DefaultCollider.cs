/*
 * Body trigger for the player. Touching a Monster deals the monster's Power to Musa, reduced by
 * the Defense stat, then blocks collisions between layers 8 and 9 for three seconds.
 */
using UnityEngine;

public class DefaultCollider : MonoBehaviour {

	public Musa _player;
	private float ignoreCollisionTime = 3.0f;

	void IgnoreCollisionOff()
	{
		if( null != _player)
		{
			_player.IgnoreCollision = false;
			Physics.IgnoreLayerCollision(8, 9, false);
		}
	}

	void OnTriggerEnter(Collider collision)
	{
		if( collision.gameObject.tag == "Monster" && !_player.IgnoreCollision) //몬스터랑 충돌하면..
		{
			if(null != _player)
			{
				Monster monster = collision.gameObject.GetComponent<Monster>();
				if(null != monster)
				{
					int monsterPower = monster.Power;
					double def = BaseSingleton<PlayerManager>.Instance.GetCurStat((int)StatIndex.Defense) / 100.0;
					// Defense is scaled by 1/100 twice; e.g. Power 50 and Defense 2000 give def 20
					// and a reduction of (int)(0.5 * 20) = 10, so 40 damage. Damage never drops
					// below 1.
					int redDef = (int) ((monsterPower / 100.0) * def);
					monsterPower -= redDef;
					if (monsterPower <= 0) monsterPower = 1;
					_player.OnDamaged(monsterPower);
					
					_player.IgnoreCollision = true;
					Physics.IgnoreLayerCollision(8, 9, true);
					// IgnoreCollisionOff runs by name after the delay and clears both the flag and
					// the layer block.
					Invoke("IgnoreCollisionOff", ignoreCollisionTime);	
				}
				
			}
            
		}
	}
}
