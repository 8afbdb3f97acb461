/*
 * Camera settings that can be edited in the inspector. They sit on the main camera and are copied
 * into CameraMgr by LoadCfg. The two static helpers switch the object named "Main Camera" between
 * perspective and orthographic projection and rewrite these fields to match.
 */
using UnityEngine;

/// <summary>
/// Camera参数配置类
/// Desc: 同Camera Comp挂载在同一物体上，Comp启动后读取执行参数设置，支持调试模式快速修改参数生效
/// </summary>
public class CameraCfg : MonoBehaviour {

    // 相机跟随位置关系 测试数据
    public Vector3 RelativePos = new Vector3(0, 11f, -6f);
    // 相机角度偏移 测试数据
    public Vector3 RelativeRot = new Vector3(60, 0, 0);
    // 相机视野 测试数据
    public float FOV = 35;
    // 摄像机是否开启移动
    public bool MovingEnable = true;
    // 固定摄像机位置 如不移动的话
    public Vector3 FixedPos = new Vector3(15f, 16f, 4f);

    /// <summary>
    /// 转变为透视模式
    /// </summary>
    public static void GoPerspective()
    {
        // GameObject.Find looks up the object by name, so the camera must be named exactly "Main
        // Camera" and carry a CameraCfg, or the following calls throw.
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        cam.orthographic = false;
        cam.nearClipPlane = 0.01f;
        cam.farClipPlane = 20f;
        // These writes change only the component fields; CameraMgr picks them up on its next
        // LoadCfg, where MovingEnable false makes it pin the camera to FixedPos.
        cam.GetComponent<CameraCfg>().FOV = 35;
        cam.GetComponent<CameraCfg>().RelativeRot = new Vector3(65, 0, 0);
        cam.GetComponent<CameraCfg>().FixedPos = new Vector3(15, 15f, 4f);
        cam.GetComponent<CameraCfg>().MovingEnable = false;
    }

    /// <summary>
    /// 转变为正交模式
    /// </summary>
    public static void GoOrthographic()
    {
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5;
        cam.nearClipPlane = 0.01f;
        cam.farClipPlane = 20f;
        cam.GetComponent<CameraCfg>().RelativeRot = new Vector3(65, 0, 0);
        cam.GetComponent<CameraCfg>().FixedPos = new Vector3(15, 16f, 4f);
        cam.GetComponent<CameraCfg>().MovingEnable = false;
    }
}
