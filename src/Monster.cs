using UnityEngine;

// "Monster" 태그가 붙은 몬스터. 게임 중에는 주인공에게 걸어가고, 공격 콜리더에 맞으면 HP를 잃고,
// 0이 되면 점수와 기력을 남기고 죽음
public class Monster : MonoBehaviour
{
	public int Power = 30;	// 주인공에게 주는 데미지 (DefaultCollider에서 읽음)
	public int HP = 150;
	public float Speed_ = 2.0f;
	public float StopDist_ = 0.8f;	// 주인공 몸에 닿아 있는 거리에서 멈춤
	public int SkillPoint_ = 10;

	public MonsterManager Manager_;
	private bool bDead_;

	void Update()
	{
		if( !BaseSingleton<PlayerManager>.Instance.GameRunning_ ) return;

		Vector3 heroPos = Manager_.Musa_.transform.position;
		Vector3 stopPos = new Vector3(heroPos.x + (transform.position.x < heroPos.x ? -StopDist_ : StopDist_), transform.position.y, transform.position.z);
		transform.position = Vector3.MoveTowards(transform.position, stopPos, Speed_ * Time.deltaTime);
	}

	// 공격 콜리더에 맞았을 때, 그 접촉에서 계산된 공격력(Musa.CurrentPower_)만큼 깎임
	public void OnAttacked(int damage)
	{
		if(bDead_) return;

		HP -= damage;
		Manager_.Musa_.OnHit();

		if(HP <= 0)
			Die();
	}

	public void Die()
	{
		if(bDead_) return;
		bDead_ = true;
		Manager_.Monsters_.Remove(this);

		BaseSingleton<PlayerManager>.Instance.AddScore(ConstValues.KillScore_);
		Manager_.UIMgr_.RefreshCurScore();
		ScoreEffectManager.instance.Add(transform.position);

		BaseSingleton<PlayerManager>.Instance.Add_SkillPoint(SkillPoint_);
		Manager_.UIMgr_.RefreshSkillButton();

		Destroy(gameObject);
	}
}
