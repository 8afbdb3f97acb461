/*
 * A per-frame input hub for the current hero. While the hero exists and is neither dying nor dead,
 * it polls the joystick and turns its 2D direction into movement on the XZ plane, falling back to
 * keyboard keys when the stick is idle. It also places a bomb on Space, optionally inverts the
 * result and passes it to the hero's behaviour tree data. When the hero cannot act, it only resets
 * the stick. The first instance is kept in Instance, and the GameStart and GameOver events switch
 * it on and off.
 */
using UnityEngine;

public class JoyStickMgr : MonoBehaviour
{
    public static JoyStickMgr Instance;

    public JoyStick joystick;
    public bool OppositeJoyStick;

    /// <summary>
    /// Movement vector sent to the hero each frame. Its x and z come from the stick or the keys,
    /// and y stays 0.
    /// </summary>
    public Vector3 _vectJoyStickDir = Vector3.zero;

    static readonly Vector3 _vectUpDir = new Vector3(0, 0, 1);
    static readonly Vector3 _vectDownDir = new Vector3(0, 0, -1);
    static readonly Vector3 _vectRightDir = new Vector3(1, 0, 0);
    static readonly Vector3 _vectLeftDir = new Vector3(-1, 0, 0);

    /// <summary>
    /// Held state for each direction (1 held, 0 not), indexed like keyDir: 0 up (+z), 1 down (-z),
    /// 2 right (+x), 3 left (-x).
    /// </summary>
    private int[] keys = new int[4];
    /// <summary>
    /// Index of the direction that currently wins, or -1 when none is held.
    /// </summary>
    private int lastkey = -1;
    private Vector3[] keyDir = new Vector3[] { _vectUpDir, _vectDownDir, _vectRightDir, _vectLeftDir };

    private bool OperationValid
    {
        get
        {
            Hero curHero = Singleton<PlayerMgr>.Instance.CurHero;
            if (curHero != null)
            {
                return (!curHero.DataModel.IsDying && !curHero.DataModel.IsDead);
            }
            else
            {
                return false;
            }
        }
    }

    void Awake()
    {
        if (Instance != null)
        {
            // A later copy destroys itself before subscribing, so only the first instance handles
            // the events.
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        Instance = this;
        Singleton<EventManager>.Instance.AddEventListener("GameStart", OnGameStartEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("GameOver", OnGameOverEventHandler);
    }

    void Update()
    {
        if (!OperationValid)
        {
            joystick.Reset();
            return;
        }

        //更新摇杆控制数据
        joystick.UpdateTouch();

        //主角方向数据
        CheckHeroMoveDir();
        //主角放置炸弹
        CheckHeroShot();

        // _vectJoyStickDir is rewritten earlier in every frame that gets this far, so the
        // inversion applies once to the fresh value instead of flipping back and forth.
        if (OppositeJoyStick)
        {
            _vectJoyStickDir = -_vectJoyStickDir;
        }

        //设置主角行为树数据
        Singleton<PlayerMgr>.Instance.CurHero.BHTreeData.SetMoveData(_vectJoyStickDir);
    }

    void OnDestroy()
    {
        Singleton<EventManager>.Instance.RemoveEventListener("GameStart", OnGameStartEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("GameOver", OnGameOverEventHandler);
    }

    void CheckHeroMoveDir()
    {
        Vector3 dir = Vector3.zero;
        if (joystick.FingerMoved)
        {
            Vector3 ret = joystick.Direction;
            // Stick y maps to world z, so a stick direction of (0.6, 0.8) becomes (0.6, 0, 0.8).
            dir.x = ret.x;
            dir.z = ret.y;
            _vectJoyStickDir = dir;
        }
        else
        {
            //PC键盘
            keyboardCheck();
        }
    }

    void keyboardCheck()
    {
        Vector3 dir = Vector3.zero;
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            keys[0] = 1;
            lastkey = 0;
        }
        if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            keys[1] = 1;
            lastkey = 1;
        }
        if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            keys[2] = 1;
            lastkey = 2;
        }
        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            keys[3] = 1;
            lastkey = 3;
        }

        if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
        {
            keys[0] = 0;
        }
        if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            keys[1] = 0;
        }
        if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            keys[2] = 0;
        }
        if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
        {
            keys[3] = 0;
        }


        // The most recently pressed key wins, and once it is released the first held key in the
        // order up, down, right, left takes over. For example, holding W and pressing D moves
        // right, and releasing D with W still held goes back to up. Only one axis is ever chosen,
        // never a diagonal.
        if (lastkey == -1 || keys[lastkey] != 1)
        {
            lastkey = -1;
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] == 1)
                {
                    lastkey = i;
                    break;
                }
            }
        }

        if (lastkey != -1)
        {
            dir = keyDir[lastkey];
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            Hero curHero = Singleton<PlayerMgr>.Instance.CurHero;
            if (curHero == null)
            {
                return;
            }

            curHero.BHTreeData.SetSkillData(curHero.DataModel.SkillCfg);
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            Hero curHero = Singleton<PlayerMgr>.Instance.CurHero;
            if (curHero == null)
            {
                return;
            }

            curHero.CastPickUpSkill();
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            // Each of these keys flips its panel between shown and closed using UIManager's
            // ShowPanelNameDict, where a missing entry counts as closed.
            if (Singleton<UIManager>.Instance.ShowPanelNameDict.ContainsKey(GamePanelResName.DeadPanel) && Singleton<UIManager>.Instance.ShowPanelNameDict[GamePanelResName.DeadPanel])
            {
                Singleton<UIManager>.Instance.CloseUI(GamePanelResName.DeadPanel);
            }
            else
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DeadPanel, null);
            }
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            if (Singleton<UIManager>.Instance.ShowPanelNameDict.ContainsKey(GamePanelResName.EndPanel) && Singleton<UIManager>.Instance.ShowPanelNameDict[GamePanelResName.EndPanel])
            {
                Singleton<UIManager>.Instance.CloseUI(GamePanelResName.EndPanel);
            }
            else
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.EndPanel, null);
            }
        }

        _vectJoyStickDir = dir;
    }

    void CheckHeroShot()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Hero curHero = Singleton<PlayerMgr>.Instance.CurHero;
            if (curHero == null)
            {
                return;
            }
            Bomb bomb;
            // The bomb created, if any, is not used here.
            curHero.CreateBomb(out bomb);
        }
    }

    void OnGameStartEventHandler(object sender, System.EventArgs e)
    {
        enabled = true;
    }

    void OnGameOverEventHandler(object sender, System.EventArgs e)
    {
        enabled = false;
        // Besides stopping Update, this zeroes the direction and tells the hero to stop, because
        // no later SetMoveData call will clear the last movement.
        _vectJoyStickDir = Vector3.zero;
        Singleton<PlayerMgr>.Instance.CurHero.BHTreeData.StopMove();
    }
}
