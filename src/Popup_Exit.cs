/*
 * Exit-confirmation popup: OK quits the application, Cancel hides the popup.
 */
using UnityEngine;

public class Popup_Exit : MonoBehaviour
{
	public void onClickOK()
	{
		Application.Quit();
	}
	
	public void onClickCancel()
	{
		this.gameObject.SetActive(false);
	}
}
