using UnityEngine;
using System;

/// <summary>
/// Who asks the coupon and event servers: the app's package and the device's user id.
/// </summary>
public class CouponID : ClassSingleton<CouponID>
{
	public string packageName = Application.identifier;
	public string UserID;

	public void getUserID (Action done)
	{
		UserID = SystemInfo.deviceUniqueIdentifier;
		done ();
	}
}
