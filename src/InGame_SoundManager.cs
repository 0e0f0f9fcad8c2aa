/*
 * Plays the game scene's sounds through one component, found or created on first use. One-shot
 * clips, indexed by SOUND_INDEX, play on one source, and a looping heartbeat plays on a second
 * source.
 */
using UnityEngine;

public class InGame_SoundManager : MonoBehaviour
{
	private static InGame_SoundManager sInstance;

	public AudioSource	AudioSource_OneTime_;
	public AudioSource	AudioSource_HeartBeat_;

	public AudioClip[]	Clips_ = new AudioClip[10];

	public static InGame_SoundManager GetInst
	{
		get
		{
			if( null == sInstance )
			{
				sInstance = FindObjectOfType(typeof(InGame_SoundManager)) as InGame_SoundManager;

				if( null == sInstance )
				{
					GameObject container = new GameObject("InGame_SoundManager");
					sInstance = container.AddComponent<InGame_SoundManager>();
				}
			}

			return sInstance;
		}
	}

	public void PlaySound( SOUND_INDEX idx )
	{
		// An index past the end of Clips_ is ignored.
		if((int)idx >= Clips_.Length) return;

		AudioSource_OneTime_.PlayOneShot(Clips_[(int)idx], 1.0f);
	}

	// 체력이 얼마 안 남았을 때 심장 소리를 반복해서 들려줌
	public void OnOffHeartBeat( bool on )
	{
		// Returns early when the heartbeat is already in the wanted state, so calling this every
		// frame neither restarts nor stops the loop.
		if(on == AudioSource_HeartBeat_.isPlaying) return;

		AudioSource_HeartBeat_.loop = true;
		if(on)
			AudioSource_HeartBeat_.Play();
		else
			AudioSource_HeartBeat_.Stop();
	}
}
