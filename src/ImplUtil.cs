/*
 * Wraps calls into an Android Java helper object for the address book, the clipboard, photo saving
 * and SMS, and builds ShareSDK share menus. Every native call first goes through HasImpl, which
 * creates the helper lazily and keeps it in a shared static field. Native failures are logged and
 * turned into fallback return values instead of being thrown. SaveImageToAlbum writes a PNG into
 * persistent data, and ShareContent expects a file of the same name to exist there already. Both
 * share methods need ssdk to be assigned by other code first.
 */
using System;
using System.IO;
using UnityEngine;
using cn.sharesdk.unity3d;

public class ImplUtil
{
    /// <summary>
    /// 确保只初始化一次, ShareSDK挂的物体一定要设置SetActive(false), 不然不会触发 Start()
    /// </summary>
    public static ShareSDK ssdk = null;

    /// <summary>
    /// Created by HasImpl and reused by every native call in this class. It stays null if
    /// construction throws.
    /// </summary>
    private static AndroidJavaObject mTool;

    /// <summary>
    /// Decremented on every HasImpl call, not only on failed ones, so creation is tried at most
    /// three times in total. After that, HasImpl only reports whether an earlier attempt succeeded.
    /// </summary>
    private static int tryCount = 3;
    private static bool HasImpl() {
        if (tryCount-- > 0 && mTool == null) {
            try {
                mTool = new AndroidJavaObject("lwm.libs.UnityImplTools");
            } catch (Exception e) {
                Debug.Log("ImplUtil.HasImpl()>>>" + e.ToString());
            }
        }

        return mTool != null;
    }

	/// <summary> 获取通讯录 </summary>
	public static string GetAddressBook() {
		if (HasImpl()) {
			return mTool.Call<string>("GetAddressBook");
		}
		return string.Empty;
	}

	/// <summary> 设置剪切板 </summary>
	public static bool SetClipboardText(string text)
    {
        // The NGUI clipboard is written first, so the text is kept even when the helper is missing
        // or throws. The method returns false only if the native call throws, and returns true
        // when there is no helper.
        NGUITools.clipboard = text;
        if (HasImpl()) {
            try {
                mTool.Call("SetClipboardText", text);
            } catch (Exception e) {
                Debug.Log("ImplUtil:SetClipboardText()>>>" + e.ToString());
                return false;
            }
        }

        return true;
    }

	/// <summary> 获取剪切板 </summary>
	public static string GetClipboardText()
    {
        if (HasImpl()) {
            try {
                return mTool.Call<string>("GetClipboardText");
            } catch (Exception e) {
                Debug.Log("ImplUtil:GetClipboardText()>>>" + e.ToString());
                // Falls back to the NGUI clipboard, which SetClipboardText always writes before
                // trying the native side.
                return NGUITools.clipboard;
            }
        }

        return NGUITools.clipboard;
    }

	/// <summary> 保存图片 </summary>
	public static bool SaveImageToAlbum(Texture texture, string fileName)
    {
		// save the image to sandbox
		try {
			Debug.Log(texture);
			Texture2D tex2d;
			// A RenderTexture cannot be encoded directly, so it is made active and its pixels are
			// copied into a new RGB24 Texture2D. Any other Texture type makes the method return
			// false.
			if (texture is Texture2D) {
				tex2d = (Texture2D)texture;
			} else if (texture is RenderTexture) {
				RenderTexture.active = (RenderTexture)texture;
				tex2d = new Texture2D(texture.width, texture.height, TextureFormat.RGB24, false);
				tex2d.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
				tex2d.Apply();
			} else {
				return false;
			}

			byte[] bytes = tex2d.EncodeToPNG();
			Debug.Log("ImplUtil SaveImageToAlbum file:" + fileName + ", after encode bytes.Length:" + bytes.Length);
			// The PNG is stored in persistentDataPath under fileName, which is the path
			// ShareContent reads later. Any exception up to this point returns false before the
			// native side is called.
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), bytes);
		} catch (Exception e) {
			Debug.Log(e);
			return false;
		}

        if (HasImpl()) {
			try {
				// The native side receives the full file path. Without a helper, the method still
				// returns true because the file was already written.
				return mTool.Call<bool>("SavePhoto", Path.Combine(Application.persistentDataPath, fileName));
			} catch (Exception e) {
				Debug.Log("ImplUtil:SavePhoto()>>>" + e.ToString());
				return false;
			}
        }

        return true;
    }
	
	/// <summary>
	/// 发送短信
	/// </summary>
	/// <param name="callObjName">接收回调的GameObject名字</param>
	/// <param name="phoneNumber">短信号码. 如果填"", 发短信(默认是"10086")</param>
	/// <param name="text"></param>
	/// <returns>-1表示系统版本不支持 / 0表示正在发短信, 1表示短信已发送 / 2表示短信已送达对方 / -10006表示有重复发送的, 前一次还没有返回结果</returns>
	public static int SendSMS(string callObjName, string phoneNumber, string text) {
		// Returns the native status code. If the helper is missing or the call throws, the method
		// returns 0.
		if (HasImpl()) {
			try {
				return mTool.Call<int>("SendSMS", callObjName, phoneNumber, text);
			} catch (Exception e) {
				Debug.Log("ImplUtil:SendSMS()>>>" + e.ToString());
			}
		}
		return 0;
	}

	/// <summary>
	/// 先确保已经保存到对应路径了
	/// </summary>
	/// <param name="fileName"></param>
	public static void ShareContent(string fileName) {
		// Without ssdk the method only logs and returns, so nothing is shown.
		if (ssdk == null) {
			Debug.Log("Error ShareContent()>>> ssdk = null");
			return;
		}
		cn.sharesdk.unity3d.ShareContent content = new cn.sharesdk.unity3d.ShareContent();  //创建分享参数
		
		// 参数设置
		content.SetText("泡泡人大作战实在是太火了，忍不住下了一个，感觉再也停不下来……");
		content.SetImagePath(Path.Combine(Application.persistentDataPath, fileName));
		content.SetTitle("创新玩法，超越经典");
		content.SetShareType((int)ShareContentType.Image);
		
		//添加个性化分享设置
		ShareContent content1 = new ShareContent();
		//参数设置
		content1.SetText("泡泡人大作战实在是太火了，忍不住下了一个，感觉再也停不下来……");
		content1.SetImagePath(Path.Combine(Application.persistentDataPath, fileName));
		content1.SetTitle("创新玩法，超越经典");
		content1.SetShareType((int)ShareContentType.Image);
		content1.SetObjectID("SinaID");
		// Registers content1 as the content used for Sina Weibo, while every other platform in the
		// menu uses the defaults set on content.
		content.SetShareContentCustomize(PlatformType.SinaWeibo, content1);

		// Opens the platform picker. The null platform list and the 100, 100 position are passed
		// unchanged to ShareSDK.
		ssdk.ShowPlatformList(null, content, 100, 100);
	}

	/// <summary>
	/// 执行分享
	/// </summary>
	/// <returns><c>true</c>, if link was shared, <c>false</c> otherwise.</returns>
	public static bool ShareLink() {
		// Returns false only when ssdk is unassigned.
		if (ssdk == null) {
			Debug.Log("Error ShareLink()>>> ssdk = null");
			return false;
		}
		string title = "创新玩法，超越经典";
		string defText = "测试内容";
		string localImageUrl = string.Empty;
		string shareUrl = string.Empty;

		cn.sharesdk.unity3d.ShareContent content = new cn.sharesdk.unity3d.ShareContent();  //创建分享参数
		// 参数设置
		content.SetSite("Mob-ShareSDK");
		content.SetTitle(title);
		content.SetText(defText);
		content.SetComment(defText);
		content.SetUrl(shareUrl);
		content.SetSiteUrl(shareUrl);
		content.SetTitleUrl(shareUrl);
		// The default is a text share. The Sina Weibo entry below is a webpage share, and both
		// WeChat entries are text shares.
		content.SetShareType((int)ShareContentType.Text);
		
		
		// 新浪分享内容配置
		ShareContent sinacontent = new ShareContent();
		sinacontent.SetText(defText);
		sinacontent.SetTitle(title);
		sinacontent.SetUrl(shareUrl);
		sinacontent.SetShareType((int)ShareContentType.Webpage);
		sinacontent.SetObjectID("SinaID");
		content.SetShareContentCustomize(PlatformType.SinaWeibo, sinacontent);
		
		
		// 微信好友
		ShareContent wechat = new ShareContent();
		wechat.SetTitle(title);
		wechat.SetText(defText);
		wechat.SetImageUrl(localImageUrl);
		wechat.SetUrl(shareUrl);
		wechat.SetShareType((int)ShareContentType.Text);
		wechat.SetEmotionPath(shareUrl);
		content.SetShareContentCustomize(PlatformType.WeChat, wechat);
		
		// 微信朋友圈
		wechat = new ShareContent();
		wechat.SetTitle(title);
		wechat.SetText(defText);
		wechat.SetImageUrl(localImageUrl);
		wechat.SetUrl(shareUrl);
		wechat.SetShareType((int)ShareContentType.Text);
		wechat.SetEmotionPath(shareUrl);
		content.SetShareContentCustomize(PlatformType.WeChatMoments, wechat);
		
		
		// 展现分享菜单，如果传入的平台之中只有一个平台，那么不显示菜单，直接进入编辑状态
		ssdk.ShowPlatformList(null, content, 100, 100);
		// true only means that the menu was requested; the result of the share is not reported
		// here.
		return true;
	}
}
