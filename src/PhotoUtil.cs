using UnityEngine;
using System.IO;
using System;
using System.Runtime.InteropServices;

public class PhotoUtil {
	/// <summary>
	/// 保存照片到IOS+Android(非分享用途)
	/// </summary>
	/// <param name="fileName"></param>
	/// <returns></returns>
	public static bool CaptureAndSaveScreenshot(string fileName) {
		try {
			RenderTexture renderTexture1 = new RenderTexture(Screen.width, Screen.height, 0);
			UICamera.currentCamera.targetTexture = renderTexture1;
			UICamera.currentCamera.Render();
			RenderTexture.active = renderTexture1;
			// wrap in try/catch in case the read operation should fail
			Texture2D tex1 = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			tex1.ReadPixels (new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			tex1.Apply();
			UICamera.currentCamera.targetTexture = null;
			RenderTexture.active = null; //可以避免报错	
			GameObject.Destroy(renderTexture1);
			// tex1 就是你将要的图片
			byte[] bytes = tex1.EncodeToPNG();
			Debug.Log("PhotoUtil CaptureAndSaveScreenshot file:" + fileName + ", after encode bytes.Length:" + bytes.Length);
			string path = Path.Combine(Application.persistentDataPath, fileName);
			File.WriteAllBytes(path, bytes);
			SavePhoto(fileName, bytes);
		} catch (Exception e) {
			Debug.Log(e);
			return false;
		}
		return true;
	}

	/// <summary>
	/// 正方形照片
	/// </summary>
	/// <param name="fileName"></param>
	/// <returns></returns>
	public static bool CaptureAndScaleScreenshot(string fileName) {
		try {
			RenderTexture renderTexture1 = new RenderTexture(Screen.width, Screen.height, 0);
			UICamera.currentCamera.targetTexture = renderTexture1;
			UICamera.currentCamera.Render();
			RenderTexture.active = renderTexture1;
			// wrap in try/catch in case the read operation should fail
			Texture2D tex1 = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			tex1.ReadPixels (new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			tex1.Apply();
			UICamera.currentCamera.targetTexture = null;
			RenderTexture.active = null; //可以避免报错	
			GameObject.Destroy(renderTexture1);
			
			float ratioW = (float)tex1.width / 256.0f;
			float ratioH = (float)tex1.height / 256.0f;
			float ratio = Mathf.Max(ratioW, ratioH);
			Texture2D saveTexture = new Texture2D((int)(tex1.width / ratio), (int)(tex1.height / ratio), tex1.format, false);
			for (int y = 0; y < saveTexture.height; y++) {
				for (int x = 0; x < saveTexture.width; x++) {
					Color color = tex1.GetPixelBilinear((float)x / (float)saveTexture.width, (float)y / (float)saveTexture.height);
					saveTexture.SetPixel(x, y, color);
				}
			}
			saveTexture.Apply();
			
			byte[] bytes = saveTexture.EncodeToPNG();
			Debug.Log("PhotoUtil CaptureAndScaleScreenshot file:" + fileName + ", after encode bytes.Length:" + bytes.Length);
			string path = Path.Combine(Application.persistentDataPath, fileName);
			File.WriteAllBytes(path, bytes);
		} catch (Exception e) {
			Debug.Log(e);
			return false;
		}
		return true;
	}

	private static void SavePhoto(string fileName, byte[] bytes) {
		#if UNITY_IPHONE && !UNITY_EDITOR
		_SavePhoto(Path.Combine(Application.persistentDataPath, fileName));
		#else
		string path = "/mnt/sdcard/DCIM/PaoPaoPhoto";
		if (!Directory.Exists(path)) {
			Directory.CreateDirectory(path);
		}
		path = path + "/" + fileName;
		File.WriteAllBytes(path, bytes);
		#endif
	}

	#if UNITY_IPHONE && !UNITY_EDITOR
	[DllImport ("__Internal")] 
	private static extern void _SavePhoto(string readAddr);
	#endif
}
