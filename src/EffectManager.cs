/*
 * Keeps one manager object, retained across scene loads, that spawns particle effects from prefabs
 * or Resources paths. The instance getter reuses an existing manager or builds one on a new
 * GameObject, and Awake registers the first manager that wakes. The path overload of Play loads a
 * prefab and hands it to the prefab overload, which parents and places the effect and can destroy
 * it after its duration.
 */
using UnityEngine;

public class EffectManager : BaseBehaviour 
{
	private static EffectManager _instance;

	public static EffectManager instance {
		get {
			if (null == _instance) {
				_instance = FindObjectOfType(typeof(EffectManager)) as EffectManager;
				
				if( null == _instance ) {
					GameObject go = new GameObject("_EffectManager");
					DontDestroyOnLoad(go);
					
					_instance = go.AddComponent<EffectManager>();
				}
			}
			
			return _instance;
		}
	}
	
	void Awake() 
	{
		if (null == _instance) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public ParticleSystem Play(string name, Vector3 pos, Transform parent, bool selfDestroy = true)
	{
		// When nothing loads at this path the method returns null without instantiating anything.
		GameObject obj_ = Resources.Load<GameObject>(name);
		if( null != obj_ ) {
			return Play(obj_, pos, parent, selfDestroy);
		}

		return null;	
	}

	public ParticleSystem Play(Object prefab, Vector3 pos, Transform parent, bool selfDestroy = true)
	{
		Object pObj = Instantiate(prefab);
		GameObject obj = null;
		ParticleSystem ps = null;
		
		if(pObj is ParticleSystem) {
			ps = pObj as ParticleSystem;
			obj = ps.gameObject;
		}
		
		if(pObj is GameObject) {
			obj = pObj as GameObject;
			ps = obj.GetComponent<ParticleSystem>();
		}
		
		if( null != ps ) {
			if( null == parent ) {
				ps.transform.parent = cTransform;
			}
			else {				
				ps.transform.parent = parent;
			}
			ps.transform.position = pos;	
			
			// The delay is the system's duration, so a particle still alive at that moment is
			// removed along with the object.
			if(selfDestroy) Destroy(ps.gameObject, ps.duration);
			
			return ps;
		}

		return null;
	}
}
