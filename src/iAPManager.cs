using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class iAPManager : MonoBehaviour
{
    static iAPManager _instance;
	
    string strLog = "InApp";
    public string strPostMsg =string.Empty;
	
    [DllImport ("__Internal")]
    private static extern void iOSInAppInit();
    
	[DllImport ("__Internal")]
    private static extern void iOSBuyItem(string strProductId);
	
    [DllImport ("__Internal")]
	private static extern void iOSRestoreCompletedTransactions();
	
	public static iAPManager GetInstance()
	{
	    if (_instance == null)
		{
			GameObject obj = new GameObject ("iAPManager");
		    _instance = obj.AddComponent<iAPManager> ();
		}
        return _instance;
    }
    
    public void InAppInit()
    {
       Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
       Handheld.StartActivityIndicator();
    }
    
    public void BuyItem(string strProductId)
    {
#if UNITY_IPHONE
       iOSBuyItem(strProductId);
#endif
    }
    
    public void ResultBuyItem(string strResult)
    {
       SetLog("ResultBuyItem " + strResult);
       Debug.Log("Result : " + strResult);
       Handheld.StopActivityIndicator();
       
       if(strResult.Contains("failIAP") || strResult.Contains("cancelIAP"))
       {
       }
       else
       {
          PlayerPrefs.SetInt(ConstValues.IOS_BOUGHT_,  1);
          GameObject evt = GameObject.Find ("UIMgr");
	      UiMgr mgr = evt.GetComponent<UiMgr> ();
	      if (mgr != null)
		  	mgr.removeAds();
        }
    }

    public void RestoreCompletedTransactions()
    {
#if UNITY_IPHONE
        iOSRestoreCompletedTransactions();
#endif
    }
    
    public void ResultRestoreItem(string strRestoreItemId)
    {
        SetLog("ResultRestoreItem " + strRestoreItemId);
       Debug.Log("Restore Result : " + strRestoreItemId);
       
       if(strRestoreItemId.Contains("Fail"))
       {
       }
       else
       {
            PlayerPrefs.SetInt(ConstValues.IOS_BOUGHT_,  1);
            GameObject evt = GameObject.Find ("UIMgr");
	        UiMgr mgr = evt.GetComponent<UiMgr> ();
	        if (mgr != null)
		  		mgr.removeAds();
        }
       Handheld.StopActivityIndicator();
    }
    
    public void SetLog(string _strLog)
    {
       strLog = _strLog;
       Debug.Log("InApp Log Set : " + strLog);
    }
    
    public string GetLog()
    {
       return strLog;
    }
}
