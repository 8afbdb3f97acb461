// Stand-in for NGUI's UICamera: the UI event camera, the selected object, and Notify, through which the host delivers touches.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The camera of the UI events; a UICamera sets its own camera when this is empty.
    /// </summary>
    public static Camera currentCamera;

    static GameObject mSelected;

    /// <summary>
    /// The selected object. A change sends OnSelect(false) to the old object and OnSelect(true) to
    /// the new one.
    /// </summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value)
            {
                return;
            }
            GameObject old = mSelected;
            mSelected = value;
            if (old != null)
            {
                Notify(old, "OnSelect", false);
            }
            if (value != null && mSelected == value)
            {
                Notify(value, "OnSelect", true);
            }
        }
    }

    /// <summary>
    /// Sends the message to every component of the object (when it is not null and is active in
    /// the hierarchy). A press (OnPress with true) first makes the object the selected object, as a
    /// touch does in NGUI.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        if (funcName == "OnPress" && obj is bool && (bool)obj)
        {
            selectedObject = go;
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
        }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void Awake()
    {
        TakeCamera();
    }

    protected virtual void Update()
    {
        TakeCamera();
    }

    void TakeCamera()
    {
        if (currentCamera == null)
        {
            currentCamera = GetComponent<Camera>();
        }
    }
}
