// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d): the ShareSDK component; a share is answered on a later frame as shared.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        /// <summary>
        /// Told the result of each share.
        /// </summary>
        public EventHandler shareHandler;

        /// <summary>
        /// The platform the player picks from the menu when the game offers all of them (platforms null).
        /// </summary>
        public PlatformType defaultPlatform = PlatformType.WeChat;

        int lastRequestId;

        /// <summary>
        /// Shows the share menu for the content and returns the request id. The stand-in picks the
        /// first platform offered (defaultPlatform when null or empty) and, on the next frame, tells
        /// shareHandler Success with the shared fields plus "platform" and "reqID".
        /// </summary>
        public int ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            int reqID = ++lastRequestId;
            PlatformType platform = platforms != null && platforms.Length > 0 ? platforms[0] : defaultPlatform;
            Hashtable data = content != null ? content.GetShareParamsForPlatform(platform) : new Hashtable();
            data["platform"] = (int)platform;
            data["reqID"] = reqID;
            StartCoroutine(Answer(reqID, platform, data));
            return reqID;
        }

        IEnumerator Answer(int reqID, PlatformType platform, Hashtable data)
        {
            yield return null;
            if (shareHandler != null)
            {
                shareHandler(reqID, ResponseState.Success, platform, data);
            }
        }
    }
}
