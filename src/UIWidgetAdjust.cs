/*
 * Scales this object's transform to fit the screen relative to a 1334 by 750 layout. Depending on
 * which flags are set, the scaling runs one frame after Start, after OnEnable, or after
 * ManualAdjust. The first run records the starting scale, and later runs multiply that stored
 * value, so repeated runs do not compound.
 */
using UnityEngine;
using System.Collections;

public class UIWidgetAdjust : MonoBehaviour {
	/// <summary>
	/// 强制x和y等比缩放
	/// </summary>
	public bool forceAdjustX;
	
	
	/// <summary>
	/// 是否允许外部调用调整
	/// </summary>
	public bool isManualAdjust;
	/// <summary>
	/// 是否允许Start时调整
	/// </summary>
	public bool isStartRun;
	/// <summary>
	/// 是否允许Enable时调整
	/// </summary>
	public bool isEnableRun;
	
	private Vector3 baseScale;
	private bool hasBaseScale;
	
	void Start () {
		if (isStartRun) {
			StartCoroutine(DoAdjust());
		}
	}
	
	void OnEnable () {
		if (isEnableRun) {
			StartCoroutine(DoAdjust());
		}
	}
	
	IEnumerator DoAdjust() {
		// Yielding null moves the measurement to the next frame.
		yield return null;
		Debug.Log("UIPanelAdjust Screen.width:" + Screen.width + ",Screen.height:" + Screen.height);
		// Requires a GameObject named "UI Root" that carries a UIRoot component.
		UIRoot uiRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
		// Converts screen pixels into UI units, so the height always equals activeHeight. For
		// example, a 2436 by 1125 screen with activeHeight 750 gives s of 0.667, width 1624 and
		// height 750, so factor is about (1.217, 1).
		float s = (float)uiRoot.activeHeight / Screen.height;
		float height = Screen.height * s;
		float width = Screen.width * s;
		Debug.Log("UIPanelAdjust uiRoot.activeHeight:" + uiRoot.activeHeight + ",s:" + s);
		Debug.Log("UIPanelAdjust width:" + width + ",height:" + height);
		Vector2 factor = new Vector2((float)width / 1334, (float)height / 750);
		Debug.Log("UIPanelAdjust factor:" + factor);
		if (!hasBaseScale) {
			baseScale = transform.localScale;
			hasBaseScale = true;
		}
		// With forceAdjustX, y is also scaled by the width factor, which keeps proportions. z is
		// never scaled.
		Vector3 scale = baseScale;
		// The original scale is multiplied each time, so repeated runs give the same result.
		transform.localScale = new Vector3(scale.x * factor.x, forceAdjustX ? scale.y * factor.x : scale.y * factor.y, scale.z);
	}
	
	public void ManualAdjust() {
		if (isManualAdjust) {
			StartCoroutine(DoAdjust());
		}
	}
}
