/*
 * Moves the main camera after a followed transform, using offsets and lens settings copied from
 * the CameraCfg on Camera.main. SetFollower stores the target, loads the settings and syncs the
 * position at once, and after that the owner must call Update each frame. With MovingEnable set,
 * the camera eases toward the target plus RelativePos; otherwise it sits at FixedPos. Update also
 * attaches the CameraShakeFx on first use, so OnHeroCameraShake does nothing until Update has run
 * with a follower.
 */
using UnityEngine;

/// <summary>
/// 相机移动控制管理器
/// </summary>
public class CameraMgr : Singleton<CameraMgr>
{
    // 相机跟随位置关系
    public Vector3 RelativePos;
    // 相机角度偏移
    public Vector3 RelativeRot;
    // 相机视野
    public float FOV;
    // 摄像机是否开启移动
    public bool MovingEnable;
    // 固定摄像机位置 如不移动的话
    public Vector3 FixedPos;

    /// <summary>
    /// When false, following pauses through StopOrContinueFollow or Clear, and the loaded settings
    /// are kept.
    /// </summary>
    private bool _blFollowing = false;

	private Transform _follower;

    public CameraShakeFx m_heroShakeFx;
    
    /// <summary>
    /// 设置跟随的参照物
    /// </summary>
    /// <param name="fighter">fighter.transform</param>
    public void SetFollower(Transform fighter)
    {
        _follower = fighter;
        _blFollowing = true;
        LoadCfg();
        Update();//立即同步一次相机位置
    }
    
    /// <summary>
    /// 载入设置参数
    /// </summary>
    public void LoadCfg()
    {
        // If the camera has no CameraCfg, one is added with its default field values and movement
        // switched on.
        CameraCfg cameraCfg = Camera.main.GetComponent<CameraCfg>();
        if (cameraCfg == null)
        {
            cameraCfg = Camera.main.gameObject.AddComponent<CameraCfg>();
            cameraCfg.MovingEnable = true;
        }

        RelativePos = cameraCfg.RelativePos;
        RelativeRot = cameraCfg.RelativeRot;
        FOV = cameraCfg.FOV;
        MovingEnable = cameraCfg.MovingEnable;
        FixedPos = cameraCfg.FixedPos;

        // Rotation and field of view are applied only here; Update changes position alone.
        Camera.main.transform.localEulerAngles = RelativeRot;
        Camera.main.fieldOfView = FOV;
    }

    /// <summary>
    /// 摄像机停变跟随
    /// </summary>
    public void StopOrContinueFollow(bool value)
    {
        _blFollowing = value;        
    }

	public void Update()
    {
        if(!_blFollowing || _follower == null)
            return;

        if (m_heroShakeFx == null)
        {
            m_heroShakeFx = Camera.main.transform.gameObject.AddComponent<CameraShakeFx>();
        }

        if (MovingEnable)
        {
            Vector3 targetPos = RelativePos + _follower.position;
            // Each call closes 75% of the remaining gap. A camera 4 units away ends up 1 unit away
            // after one call and 0.25 after two.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, targetPos, 0.75f);
        }
        else
        {
            Camera.main.transform.position = FixedPos;
        }
    }

    /// <summary>
    /// 触发震动
    /// </summary>
    public void OnHeroCameraShake()
    {
        if (m_heroShakeFx != null)
        {
            m_heroShakeFx.OnShakeEnable();
        }
    }

	/// <summary>
	/// The loaded settings and the shake component stay in place, and a new SetFollower starts
	/// following again.
	/// </summary>
	public void Clear()
    {
        _follower = null;
        _blFollowing = false;
    }
}
