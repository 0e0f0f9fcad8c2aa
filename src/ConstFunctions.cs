/*
 * Static helpers for number formatting and for scheduling or cancelling a local Android
 * notification through EtceteraAndroid.
 */
using UnityEngine;
using Prime31;

public class ConstFunctions
{
	/// <summary>
	/// N0 adds group separators and drops decimals, e.g. 1234567 becomes 1,234,567 under a
	/// comma-grouping culture.
	/// </summary>
	public static string GetStringWith3Dot(long value)
	{
		return string.Format("{0:N0}" , value);
	}

	public static string GetStringWith3Dot(int value)
	{
		return string.Format("{0:N0}" , value);
	}

	/// <summary>
	/// F1 keeps one decimal and appends a percent sign, e.g. 12.345 becomes 12.3%.
	/// </summary>
	public static string GetString_UnderZeroRate(double value)
	{
		return string.Format("{0:F1}%" , value);
	}
    
    public static void AddNotification(int AfterSec ,string message )
    {
        Debug.Log("AddNotification" + AfterSec);
        string title = "ShadowHunter+";
        // The returned id is stored under COMEBACK_NOTI_ so that it can later be passed to
        // RemoveNotification.
        int notiindex = EtceteraAndroid.scheduleNotification(AfterSec, title, message, title, string.Empty, -1);
        PlayerPrefs.SetInt(ConstValues.COMEBACK_NOTI_,notiindex);
        
    }

    public static void RemoveNotification(int notiindex)
    {
        EtceteraAndroid.cancelNotification(notiindex);
    }

}
