/*
 * Shows and hides a minimap camera and its UI panel together. Both start hidden in Start, and each
 * ShowMinimap event flips them between shown and hidden. OnDestroy removes the listener so the
 * handler no longer runs after this object is gone.
 */
using System;
using UnityEngine;

public class MinimapCamera : MonoBehaviour {
	public GameObject panel;
	private Camera cam;
	private bool isShow;

	private void Start () {
		cam = this.gameObject.GetComponent<Camera>();
		isShow = false;
		cam.enabled = isShow;
		panel.SetActive(isShow);
		Singleton<EventManager>.Instance.AddEventListener("ShowMinimap", ShowMinimapEventHandler);
	}

	private void OnDestroy() {
		Singleton<EventManager>.Instance.RemoveEventListener("ShowMinimap", ShowMinimapEventHandler);
	}

	private void ShowMinimapEventHandler(System.Object sender, EventArgs e) {
		isShow = !isShow;
		cam.enabled = isShow;
		panel.SetActive(isShow);
	}
}
