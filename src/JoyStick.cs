/*
 * A virtual thumb-stick on a UI panel that turns touches, or the left mouse button when there are
 * no touches, into a normalized direction. A press on the configured side of the screen claims the
 * stick, and drags move the knob within StickRange of the base and rotate an arrow. A release
 * fades the knob back and dims the panel. It has no Update of its own, so UpdateTouch must be
 * called each frame before Direction or FingerMoved is read.
 */
using System.Collections;
using UnityEngine;

public class JoyStick : MonoBehaviour
{
    /// <summary>
    /// This is the maximum knob offset from the base, in world units of the UI camera. A drag 0.4
    /// to the right of the base puts the knob 0.27 to the right.
    /// </summary>
    private float StickRange = 0.27f;
    /// <summary>
    /// This is the dead zone: a knob offset shorter than this reports a zero Direction, so an
    /// offset of 0.03 counts as no input.
    /// </summary>
    private float CenterRange = 0.05f;

    /// <summary>
    /// Finger id of the touch that owns the stick, or -1 when no touch does.
    /// </summary>
    private int curTouchID;
    private bool mouseOnStick;
    private Transform Stick;
    private Transform StickBG;
    private Transform Arrow;
    private UIPanel inputContainer;

    private bool isLeft = true;

    public bool FingerMoved
    {
        get { var joystickDirection = Direction;return joystickDirection.x != 0 || joystickDirection.y != 0; }
    }
    public Vector3 Direction
    {
        get
        {
            // The vector runs from the base to the knob in world positions. An offset of (0.1,
            // 0.1) has a length of about 0.141, which is above the dead zone, and returns about
            // (0.707, 0.707).
            Vector3 centerSpace = Stick.position - StickBG.position;
            if (centerSpace.magnitude < CenterRange)
            {
                return Vector3.zero;
            }
            return centerSpace.normalized;
        }
    }

    void Awake()
    {
        Stick = this.transform.Find("Back/Stick");
        StickBG = this.transform.Find("Back");
        Arrow = this.transform.Find("Back/Arrow");
        inputContainer = GetComponent<UIPanel>();
        inputContainer.alpha = 0.75f;
        isLeft = LocalDataMgr.IsLeft == 1;
        Singleton<EventManager>.Instance.AddEventListener("LeftRightSetChange", OnLeftRightSetChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("GameStart", OnGameStartEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("GameOver", OnGameOverEventHandler);
    }
    void OnDestroy()
    {
        // Without these removals, the shared EventManager would keep these delegates and could
        // call them after this object is destroyed.
        Singleton<EventManager>.Instance.RemoveEventListener("LeftRightSetChange", OnLeftRightSetChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("GameStart", OnGameStartEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("GameOver", OnGameOverEventHandler);
    }

    void Start()
    {
        HideStick();
    }

    void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        Stick.gameObject.SetActive(true);
        StickBG.gameObject.SetActive(true);
        HideStick();
    }

    private void ShowStick(Vector3 bgPos)
    {
        inputContainer.alpha = 1f;
        Stick.localPosition = Vector3.zero;
        Arrow.gameObject.SetActive(true);
    }

    private void HideStick()
    {
        inputContainer.alpha = 0.75f;
        Stick.localPosition = Vector3.zero;
        curTouchID = -1;
        mouseOnStick = false;
        Arrow.gameObject.SetActive(false);
    }

    public void UpdateTouch()
    {
        HandleTouches();
    }

    void HandleTouches()
    {
        if (Input.touchCount > 0)
        {
            // Touches are visited in order, and the loop stops at the first touch a handler
            // claims. A Stationary touch counts as a move, and a Canceled touch counts as a
            // release.
            foreach (var t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    if (HandleTouchDown(t))
                    {
                        break;
                    }
                }
                else if (t.phase == TouchPhase.Moved)
                {
                    if (HandleTouchMove(t))
                    {
                        break;
                    }
                }
                else if (t.phase == TouchPhase.Ended)
                {
                    if (HandleTouchUp(t))
                    {
                        break;
                    }
                }
                else if (t.phase == TouchPhase.Canceled)
                {
                    if (HandleTouchUp(t))
                    {
                        break;
                    }
                }
                else if (t.phase == TouchPhase.Stationary)
                {
                    if (HandleTouchMove(t))
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            //PC
            if (Input.GetMouseButtonDown(0) && ((LocalDataMgr.IsLeft == 1 && (Input.mousePosition.x <= Screen.width * 0.45f)) || (LocalDataMgr.IsLeft == 0 && (Input.mousePosition.x >= Screen.width * 0.55f))))
            {
                // On a screen 1000 pixels wide, left mode takes presses at x up to 450 and right
                // mode takes them from x 550. Presses in the middle tenth of the screen never
                // start the stick.
                Vector3 screenPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
                screenPos.z = 0f;
                ShowStick(screenPos);
                mouseOnStick = true;
            }
            else if (Input.GetMouseButton(0) && mouseOnStick)
            {
                Vector3 screenPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
                Vector3 centerSpace = screenPos - StickBG.position;
                var centerDis = centerSpace.magnitude;
                if (centerDis > StickRange)
                {
                    Stick.position = StickBG.position + centerSpace.normalized * StickRange;
                }
                else
                {
                    Stick.position = screenPos;
                }
                SetArrow();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // A mouse release hides the stick at once, without the fade used for touches.
                HideStick();
            }
        }
    }

    void SetArrow()
    {
        var cur = Direction;
        // Vector3.Angle is unsigned (0 to 180), so the sign comes from which side cur lies on. For
        // (-1, 0) the angle to up is 90 and stays +90; for (1, 0) it becomes -90.
        if (Vector3.Angle(Vector3.left, cur) <= 90)
        {
            Arrow.localRotation = Quaternion.Euler(0, 0, Vector3.Angle(Vector3.up, cur));
        }
        else
        {
            Arrow.localRotation = Quaternion.Euler(0, 0, -Vector3.Angle(Vector3.up, cur));
        }
    }

    bool HandleTouchDown(Touch t)
    {
        if ((isLeft && t.position.x > Screen.width * 0.45f) || (!isLeft && t.position.x < Screen.width * 0.55f))
            return false;

        // A new finger cannot take over while the tracked finger is still on screen.
        if (CheckCurrentTouchExists())
        {
            return false;
        }

        curTouchID = t.fingerId;
        if (UICamera.currentCamera == null)
        {
            return false;
        }

        var screenPos = UICamera.currentCamera.ScreenToWorldPoint(t.position);
        screenPos.z = 0f;
        ShowStick(screenPos);
        return true;
    }

    bool HandleTouchUp(Touch t)
    {
        if (curTouchID != t.fingerId)
        {
            return false;
        }
        curTouchID = -1;
        // Stopping earlier coroutines keeps two fades from running over each other.
        StopAllCoroutines();
        StartCoroutine(DoHideStick());
        return true;
    }

    IEnumerator DoHideStick()
    {
        var duration = 0.1f;
        var startTime = Time.time;
        var t = 0.0f;
        // t is the elapsed fraction of 0.1 s, and each frame lerps from the current value. At 0.05
        // s (t = 0.5), alpha moves halfway from where it is toward 0.75. The loop ends once t
        // passes 0.95, and HideStick then snaps everything to rest.
        while (t <= 0.95f)
        {
            t = (Time.time - startTime) / duration;
            inputContainer.alpha = Mathf.Lerp(inputContainer.alpha, 0.75f, t);
            Stick.localPosition = Vector3.Lerp(Stick.localPosition, Vector3.zero, t);
            yield return null;
        }
        HideStick();
    }

    bool HandleTouchMove(Touch t)
    {
        // With no tracked finger, a move or stationary touch is treated as a fresh press, so a
        // finger that slides onto the stick's side can claim it.
        if (!CheckCurrentTouchExists())
        {
            return HandleTouchDown(t);
        }

        if (t.fingerId == curTouchID)
        {
            var pos = new Vector3(t.position.x, t.position.y, 0f);
            if (UICamera.currentCamera != null)
            {
                var screenPos = UICamera.currentCamera.ScreenToWorldPoint(pos);
                Vector3 centerSpace = screenPos - StickBG.position;
                var centerDis = centerSpace.magnitude;
                if (centerDis > StickRange)
                {
                    Stick.position = StickBG.position + centerSpace.normalized * StickRange;
                }
                else
                {
                    Stick.position = screenPos;
                }
                SetArrow();
                return true;
            }
        }
        return false;
    }

    bool CheckCurrentTouchExists()
    {
        if (curTouchID == -1)
        {
            return false;
        }

        // Checking live touches means a tracked finger that vanished without an Ended or Canceled
        // phase no longer blocks new presses.
        foreach (var t in Input.touches)
        {
            if (t.fingerId == curTouchID)
            {
                return true;
            }
        }

        return false;
    }

    void OnLeftRightSetChangeEventHandler(object sender, System.EventArgs e)
    {
        isLeft = LocalDataMgr.IsLeft == 1;
    }

    void OnGameStartEventHandler(object sender, System.EventArgs e)
    {
        // Setting enabled back to true runs OnEnable and therefore Reset. This does not stop
        // outside callers from invoking UpdateTouch.
        enabled = true;
    }

    void OnGameOverEventHandler(object sender, System.EventArgs e)
    {
        enabled = false;
    }
}
