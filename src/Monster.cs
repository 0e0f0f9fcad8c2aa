using UnityEngine;

// "Monster" 태그가 붙은 몬스터
public class Monster : MonoBehaviour
{
	public int Power = 30;	// 주인공에게 주는 데미지 (DefaultCollider에서 읽음)
	public int HP = 200;
}
