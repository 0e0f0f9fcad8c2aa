/*
 * A lazily found or created lobby sound player that plays the clip picked by a SOUND_INDEX_LOBBY
 * value as a one-shot on one shared AudioSource.
 */
using UnityEngine;

public class Lobby_SoundManager : MonoBehaviour 
{	
	private static Lobby_SoundManager sInstance;

	public AudioSource	AudioSource_OneTime_;

	public AudioClip[]	Clips_ = new AudioClip[4];

	public static Lobby_SoundManager GetInst
	{
		get
		{
			if( null == sInstance )
			{
				sInstance = FindObjectOfType(typeof(Lobby_SoundManager)) as Lobby_SoundManager;

				if( null == sInstance )
				{
					GameObject container = new GameObject("Lobby_SoundManager");
					sInstance = container.AddComponent<Lobby_SoundManager>();
				}
			}

			return sInstance;
		}
	}
			
	public void	PlaySound( SOUND_INDEX_LOBBY idx )
	{
		// Indices above 4, or past the end of Clips_, are ignored; with the default 4 slots, index
		// 4 fails the second check.
		if((int)idx > 4) return;

		if((int)idx >= Clips_.Length) return;
	
		AudioSource_OneTime_.PlayOneShot(Clips_[(int)idx],1.0f);
	}
}
