/*
 * Schedules and cancels local notifications and switches push delivery on or off by forwarding
 * calls to a native Android object through AndroidJavaObject. Awake stores that object in a static
 * field, so the static methods work only after a component of this class has awoken. Each
 * notification is keyed by its LOCALPUSHTYPE value cast to int.
 */
using System;
using System.Text;
using UnityEngine;
using WELROFEN;

public class LCNotification : MonoBehaviour
{
	//Android Code
	private static AndroidJavaObject cls_lc;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		cls_lc = new AndroidJavaObject("com.fenvora.Library.LCAndroid");
		cls_lc.Call("init");
	}


	/// <summary>
	/// Locals the notification setup.
	/// </summary>
	/// <returns><c>true</c>, if notification setup was locald, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	/// <param name="message">Message.</param>
	/// <param name="endTime">End time.</param>
	public static bool LocalNotificationSetup(LOCALPUSHTYPE type, string message, double endTime)
	{
		// A null or empty message is replaced by an empty string, so the native call never
		// receives null.
		if (String.IsNullOrEmpty(message) == false)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(message);
			message = Encoding.UTF8.GetString(bytes);
		}
		else
		{
			message = string.Empty;
		}

		Debug.Log ( "call LocalNotificationSetup : " + message );

		// The type's int value is passed in two positions, and endTime is cast to long, which
		// drops any fractional part.
		cls_lc.Call("LocalNotificationSetup",(int)type, message, (long)endTime, (int)type);
		
		return true;
	}


	public static bool LocalNotificationCancel(LOCALPUSHTYPE type)
	{
		cls_lc.Call("LocalNotificationCancel",(int)type, (int)type);
		return true;
	}
	
	public static bool _AllLocalNotificationCancel()
	{
		return false;
	}

	public static void AllLocalNotificationCancel()
	{
		Debug.Log ("AllLocalNotificationCancel Called");
		// On Android each of the eight notification types is cancelled by its own call; platforms
		// other than Android and iPhone do nothing here.
		if (Application.platform == RuntimePlatform.Android)
		{
			LocalNotificationCancel(LOCALPUSHTYPE.BeforeMondayWeekResult);
			LocalNotificationCancel(LOCALPUSHTYPE.MondayWeekResult);
			LocalNotificationCancel(LOCALPUSHTYPE.DailyCheck);
			LocalNotificationCancel(LOCALPUSHTYPE.EnergyFull);
			LocalNotificationCancel(LOCALPUSHTYPE.BeforeThursdayWeekResult);
			LocalNotificationCancel(LOCALPUSHTYPE.ThursdayWeekResult);
			LocalNotificationCancel(LOCALPUSHTYPE.FinishCookieOven);
			LocalNotificationCancel(LOCALPUSHTYPE.FeedBackCookieOven);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_AllLocalNotificationCancel();
		}
	}

	public static void GCMPushSetting(bool isOn)
	{
		cls_lc.Call("SetGCMNotification",isOn);
	}

	public static void ParsePushSetting(bool isOn)
	{
	}
}
