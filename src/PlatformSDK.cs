#define IS_CHANNELAUDIT

using System;
using UnityEngine;

public class PlatformSDK
{
    #region filed

    static private AndroidJavaObject mSdk;
    static private AndroidJavaObject mAdSdk;

    private enum PlatformID
    {
#if IS_CHANNELAUDIT
        Evo=0,
        Oppo=1,
        MI = 2,
        Huawei = 3,
#endif
    };

    static private PlatformID platformID;
    #endregion
    #region 基础接口


    static int tryCount = 1;
    public static void Start(GameObject go)
    {

    }


  
    #endregion

    #region private method
#pragma warning disable 0168 // variable declared but not used.
    static private bool HasSdk()
    {
        return mSdk != null;
    }

    public static bool DoExitGame()
    {
        if (HasSdk())
        {
            try
            {
                return mSdk.Call<bool>("ExitGame");
            }
            catch (Exception e)
            {
                Debug.Log("PlatformSDK:DoExitGame()>>>" + e);
            }
        }
        return false;

    }
#pragma warning restore 0168 // variable declared but not used.

    #endregion
}
