/*
 * Places a prop on a grid cell. InitData stores the PropDataModel, InitBase turns its cell
 * coordinates into a born position raised by FixedNpcOffset, and LoadModel fetches the pooled
 * resource and names the container after the cell. When the prop carries battle points, a "+N"
 * label from BattlePanel follows the prop on screen each Update and is destroyed on Dispose.
 */
using UnityEngine;

/// <summary>
/// 场景内物件
/// </summary>
public class Prop : UnitBase
{
    /// <summary>
    /// 数据结构
    /// </summary>
    public PropDataModel DataModel
    {
        get;
        private set;
    }

    public Prop(UnitType type) : base(type)
    {

    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="arg"></param>
    public override void InitData<T>(T arg)
    {
        // InitBase and LoadModel both read DataModel, so the argument must be a PropDataModel and
        // InitBase has to run first to set the born position.
        DataModel = arg as PropDataModel;

        InitBase();

        LoadModel();
    }

    protected override void InitBase()
    {
        m_bornPosition = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ) + new Vector3(0, CommonValue.FixedNpcOffset, 0);
    }

    /// <summary>
    /// 加载模型
    /// </summary>
    protected override void LoadModel()
    {
        m_resName = DataModel.PropCfg.Res;
        _resModel = Singleton<GameResPool>.Instance.GetPropUnitRes( m_resName );

        base.LoadModel();
        // The name takes the form prop{CellZ}_{CellX}; for example, cell x=3, z=5 gives "prop5_3".
        _modelContainer.name =  "prop" + DataModel.CellZ.ToString() + "_" + DataModel.CellX.ToString();
        //展示要加分
        if (DataModel.BattlePoint > 0 && Camera.main != null && UICamera.currentCamera != null)
        {
            pointLblGo = BattlePanel.Instance.GetPointLbl();
            pointLblGo.GetComponent<UILabel>().text = "+" + DataModel.BattlePoint;
            pointLblTF = pointLblGo.transform;
        }
    }

    /// <summary>
    /// Update
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (Camera.main != null && UICamera.currentCamera != null && pointLblTF != null)
        {
            // Projects the world position to screen space and drops the depth, then maps it back
            // into the UI camera's world space, shifted up by nameYOffset.
            Vector3 pos = Camera.main.WorldToScreenPoint(this.position);
            pos.z = 0;
            this.pointLblTF.position = UICamera.currentCamera.ScreenToWorldPoint(pos + new Vector3(0, CommonValue.nameYOffset, 0));
        }
    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        m_blIsAlive = false;
        if (pointLblGo != null)
        {
            GameObject.DestroyImmediate(pointLblGo);
        }
    }

    GameObject pointLblGo;
    Transform pointLblTF;
}
