using UnityEngine;
using System.Collections;

/// <summary>
/// Scales the grid's cell size by the ratio of the parent's actual size to the design size. For
/// example, a 1334 parent at design 667 gives factor 2, so cells of 100 become 200.
/// </summary>
public class UIGridAdjust : MonoBehaviour {
	/// <summary>
	/// 用于参照的parent
	/// </summary>
	public UIWidget parent;
	/// <summary>
	/// GetComponent<UIGrid>
	/// </summary>
	public UIGrid grid;
	/// <summary>
	/// 美术给的参照分辨率
	/// </summary>
	public Vector2 parentSize;
	/// <summary>
	/// 是否要调整子节点的Scale
	/// </summary>
	public bool isAdjustChild;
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

	private bool hasBaseCell;
	private float baseCellWidth;
	private float baseCellHeight;
	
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
		// The adjustment waits one frame so that NGUI has laid out parent.localSize first.
		yield return null;
		Debug.Log("UIGridAdjust parentSize:" + parentSize);
		Debug.Log("UIGridAdjust grid.cellWidth:" + grid.cellWidth + ",grid.cellHeight:" + grid.cellHeight);
		Debug.Log("UIGridAdjust parent.localSize:" + parent.localSize);
		Vector2 factor = new Vector2(parent.localSize.x / parentSize.x, parent.localSize.y / parentSize.y);
		// This multiplies the cell size stored on the first run, so repeated runs on
		// Start, OnEnable or ManualAdjust do not compound the scale.
		if (!hasBaseCell) {
			baseCellWidth = grid.cellWidth;
			baseCellHeight = grid.cellHeight;
			hasBaseCell = true;
		}
		grid.cellWidth = baseCellWidth * factor.x;
		grid.cellHeight = baseCellHeight * factor.y;
		grid.Reposition();
		Debug.Log("UIGridAdjust grid.cellWidth:" + grid.cellWidth + ",grid.cellHeight:" + grid.cellHeight);
		if (isAdjustChild) {
			for (int i = 0; i < transform.childCount; ++i) {
				// Only active children are scaled. A child enabled later keeps its old scale until
				// the next run.
				if (transform.GetChild(i).gameObject.activeSelf) {
					transform.GetChild(i).localScale = new Vector3(factor.x, forceAdjustX ? factor.x : factor.y, 1.0f);
				}
			}
		}
	}
	
	public void ManualAdjust() {
		if (isManualAdjust) {
			StartCoroutine(DoAdjust());
		}
	}
}
