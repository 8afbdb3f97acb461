/*
 * A short-lived flame unit. InitData takes an ExplodeDataModel, places the unit 0.1 above its cell
 * position, and loads the pooled model named by ModelName at scale 1. Update counts LeftTime down
 * by frame time and clears m_blIsAlive once it reaches zero.
 */
using UnityEngine;

public class Explode : UnitBase
{
    public ExplodeDataModel DataModel { get; private set; }
    public Explode(UnitType type) : base(type) { }

    public override void InitData<T>(T arg)
    {
        DataModel = arg as ExplodeDataModel;
        InitBase();
        LoadModel();
    }

    protected override void LoadModel()
    {
        CreateBombExplodeModel();
    }

    private void CreateBombExplodeModel()
    {
        m_resName = DataModel.ModelName;
        _resModel = Singleton<GameResPool>.Instance.GetPropUnitRes(m_resName);
        AddResModelToContainer(1, 0);
    }

    protected override void InitBase()
    {
        m_bornPosition = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ) + new Vector3(0, 0.1f, 0);
    }

    public override void Update()
    {
        base.Update();
        DataModel.LeftTime -= Time.deltaTime;
        if (DataModel.LeftTime <= 0)
        {
            m_blIsAlive = false;
        }
    }
}
