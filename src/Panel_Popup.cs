/*
 * Gold popup: Show formats the amount into the label and activates the panel, and the close button
 * clicks and hides it.
 */
using UnityEngine;

public class Panel_Popup : MonoBehaviour
{
	public UILabel	GoldAmount_;

	public void Show( int Gold )
	{
		GoldAmount_.text = ConstFunctions.GetStringWith3Dot(Gold);
		gameObject.SetActive(true);
	}

	public void OnBTN_Close()
	{
		Lobby_SoundManager.GetInst.PlaySound( SOUND_INDEX_LOBBY.CLICK_NORMAL_BUTTON );
		gameObject.SetActive(false);
	}

}
