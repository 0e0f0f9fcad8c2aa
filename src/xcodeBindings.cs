/*
 * Calls a natively linked _ShowReview function through showReview, logging before each call.
 */
using UnityEngine;
using System.Runtime.InteropServices;		// 이거 추가해줘야함

public class xcodeBindings : MonoBehaviour {

	[DllImport ("__Internal")]
	private static extern void _ShowReview();
	public  static void showReview()
	{
		Debug.Log ("Show Review Function");
		_ShowReview();
	}
}
