/*
 * Asks an Android Java helper object to join a QQ group using a key. The helper is created on the
 * first call and kept in a static field, and a failure to create it is only logged.
 */
using UnityEngine;
using System;

public class QQUtil {
	private static AndroidJavaObject mTool;
	
	/// <summary>
	/// 加入QQ群
	/// </summary>
	/// <param name="groupUin"></param>
	/// <param name="key"></param>
	public static void JoinGroup(string groupUin, string key) {
		Debug.Log("QQUtil JoinGroup groupUin:" + groupUin + ",key:" + key);
		// If creation failed earlier, it is tried again on every call, because mTool stays null.
		if (mTool == null) {
			try {
				mTool = new AndroidJavaObject("lwm.libs.UnityImplTools");
			} catch (Exception e) {
				Debug.Log("QQUtil.JoinGroup()>>>" + e.ToString());
			}
		}
		if (mTool != null) {
			// A null or empty key is replaced with the fixed value below before the native call.
			if (string.IsNullOrEmpty(key)) {
				key = "YOUR_QQ_GROUP_KEY";
			}
			bool res = mTool.Call<bool>("JoinQQGroup", key);
		}
	}
}
