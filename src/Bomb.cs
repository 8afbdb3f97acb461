/*
 * A bomb unit placed on a grid cell. On init it records its cell position, adds a unit box
 * collider, loads a pooled model, sets the cached material's shader by the stealth flag, and may
 * lay warning markers along the blast cross. Update counts LeftTime down and explodes once it
 * reaches zero and the bomb is not flying; it also turns the bomb into a carving nav-mesh obstacle
 * once no living other player is within 0.9 units. The explosion speeds up non-stealth bombs in
 * range, kills other players and removes props on the hit cells, spawns flame models per arm, and
 * destroys breakable boxes with a chance to drop a prop. Every arm scan stops at the map edge, and
 * the box and flame scans also stop at the first live fixed NPC that is breakable, unbreakable or
 * a stealth block.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Bomb : UnitBase
{
    public BombDataModel DataModel { get; private set; }

    public Bomb(UnitType type) : base(type) { }

    /// <summary>
    /// InitBase and LoadModel both read DataModel, so it is assigned first; an argument that is not
    /// a BombDataModel leaves it null.
    /// </summary>
    public override void InitData<T>(T arg)
    {
        DataModel = arg as BombDataModel;
        InitBase();
        LoadModel();
    }

    protected override void InitBase()
    {
        // World position of the bomb's cell; CreateWarningBox uses it as the origin for its map
        // checks.
        m_bornPosition = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);
        _modelContainer.layer = LayerMask.NameToLayer("Water");
        BoxCollider comp = _modelContainer.AddComponent<BoxCollider>();
        // A 1x1x1 box whose centre is raised by 0.5, so its base sits at the container origin.
        comp.center = new Vector3(0, 0.5f, 0);
        comp.size = new Vector3(1, 1, 1);
    }

    protected override void LoadModel()
    {
        if (Singleton<PlayerMgr>.Instance.GetPlayer(DataModel.PlayerID).Type == UnitType.Hero)
        {
            SoundManager.instance.PlayEffectSound(SoundType.Put);
        }
        m_resName = DataModel.Cfg.Res;
        _resModel = Singleton<GameResPool>.Instance.GetPropUnitRes(m_resName);
        Material m;
        // Materials are cached per ResModel in BombMgr.BombModelMat, so the SkinnedMeshRenderer
        // lookup runs only the first time a model object is seen. The shader is then set on that
        // cached material on every load, according to IsStealth.
        if (!Singleton<BombMgr>.Instance.BombModelMat.TryGetValue(ResModel, out m))
        {
            m = ResModel.GetComponentInChildren<SkinnedMeshRenderer>().material;
            Singleton<BombMgr>.Instance.BombModelMat.Add(ResModel, m);
        }

        if (DataModel.IsStealth)
        {
            m.shader = Singleton<GameResMgr>.Instance.StealthShader;
        }
        else
        {
            m.shader = Singleton<GameResMgr>.Instance.NormalShader;
        }
        AddResModelToContainer(DataModel.Cfg.Scale, 0);
        // The name joins the resource name, CellZ and CellX: resource "bomb", CellZ 3 and CellX 5
        // give "bomb3_5".
        _modelContainer.name = DataModel.Cfg.Res + DataModel.CellZ.ToString() + "_" + DataModel.CellX.ToString();
        // ReturnResToPool checks the same Star condition, so the markers made here are handed back
        // there.
        if (LocalDataMgr.Star <= CommonValue.WarningStar)
        {
            CreateExplodeWarning();
        }
    }

    /// <summary>
    /// Places a marker on the bomb cell and then walks each arm up to Radius cells, ending an arm
    /// at the first offset outside the map. Unlike the blast scans, these arms ignore boxes and
    /// walls.
    /// </summary>
    private void CreateExplodeWarning()
    {
        // Scratch vector that CreateWarningBox reuses for each offset.
        _warningBoxPosHelp = new Vector3();
        // 炸弹
        CreateWarningBox(0, 0);
        // 左侧
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            // False means the offset left the map, which ends this arm.
            if (!CreateWarningBox(-i, 0))
            {
                break;
            }
        }
        // 右侧
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(i, 0))
            {
                break;
            }
        }
        // 下
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(0, -i))
            {
                break;
            }
        }
        // 上
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(0, i))
            {
                break;
            }
        }
    }
    private Vector3 _warningBoxPosHelp;
    /// <summary>
    /// Holds every marker taken from the pool so that ReturnWarningBoxToPool can give all of them
    /// back.
    /// </summary>
    List<GameObject> _warningBoxList = new List<GameObject>();
    // true 表示格子有效， false表示格子无效
    private bool CreateWarningBox(int xPos, int zPos)
    {
        // The offset's y is already WarningBoxHeight, and the map check is made on m_bornPosition
        // plus this offset.
        _warningBoxPosHelp.Set(xPos, CommonValue.WarningBoxHeight, zPos);
        if (!Singleton<SceneInterface>.Instance.CheckPosInMap(_warningBoxPosHelp + m_bornPosition))
        {
            return false;
        }
        int tempPosX = 0;
        int tempPosZ = 0;
        Singleton<SceneInterface>.Instance.GetCell(_warningBoxPosHelp + m_bornPosition, ref tempPosX, ref tempPosZ);

        GameObject warningBox = Singleton<GameResPool>.Instance.GetNPCUnitRes("warning");
        _warningBoxList.Add(warningBox);
        warningBox.transform.SetParent(modelContainerTF);
        // The offset carries WarningBoxHeight and one more is added here, so a marker sits at
        // twice that height in the container's local space.
        warningBox.transform.localPosition = _warningBoxPosHelp + new Vector3(0,CommonValue.WarningBoxHeight,0);
        warningBox.transform.localScale = Vector3.one * 1.2f;
        return true;
    }

    public override void Update()
    {
        // A flying bomb's timer keeps dropping below zero, so it explodes on the first frame after
        // IsFlying turns false.
        DataModel.LeftTime -= Time.deltaTime;
        if (DataModel.LeftTime <= 0 && DataModel.IsFlying == false)
        {
            BombExplode();
        }

        // Runs until the bomb becomes an obstacle; the flag is set before the component is added,
        // so the component is added only once.
        if (!DataModel.IsFlying && !DataModel.IsNavMeshObstacle)
        {
            var res = true;
            //当炸弹诞生后,如果其周围没有角色存在();
            for (int i = 0; i < Singleton<PlayerMgr>.Instance.OtherPlayers.Count; i++)
            {
                if (!Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.IsDying &&
                    !Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.IsDead)
                {
                    // Distance is measured on the XZ plane; dying or dead players are ignored, and
                    // with no other players the bomb becomes an obstacle at once.
                    var distance = Vector2.Distance(
                        new Vector2(Singleton<PlayerMgr>.Instance.OtherPlayers[i].position.x,
                            Singleton<PlayerMgr>.Instance.OtherPlayers[i].position.z), new Vector2(position.x, position.z));
                    if (distance < 0.9f)
                    {
                        res = false;
                        break;
                    }
                }
            }
            if (res)
            {
                // 那个炸弹设置为“障碍物”
                DataModel.IsNavMeshObstacle = true;
                NavMeshObstacle comp_NavMeshObstacle = _modelContainer.AddComponent<NavMeshObstacle>();
                // Carving cuts the obstacle out of the nav mesh so that agents path around the
                // bomb; the centre is raised by 0.5 to match the collider.
                comp_NavMeshObstacle.carving = true;
                comp_NavMeshObstacle.center = new Vector3(0, 0.5f, 0);
            }
        }
    }

    private void BombExplode()
    {
        // The bomb is marked dead before any effect is applied.
        m_blIsAlive = false;
        if (Singleton<PlayerMgr>.Instance.GetPlayer(DataModel.PlayerID).Type == UnitType.Hero)
        {
            SoundManager.instance.PlayEffectSound(SoundType.Explode);
        }

        #region 炸弹引爆-引爆范围内炸弹

        List<GridCell> targetRange = null;
        // GetBombRange fills targetRange with the cells hit; the loops below need it to be
        // non-null.
        Singleton<SceneInterface>.Instance.GetBombRange(DataModel.Radius, DataModel.CellX, DataModel.CellZ, ref targetRange);
        for (int i = 0; i < targetRange.Count; i++)
        {
            for (int j = 0; j < Singleton<BombMgr>.Instance.Bombs.Count; j++)
            {
                // Each non-stealth bomb on a hit cell has its LeftTime set to LinkBomb, so it
                // explodes LinkBomb seconds later.
                if (Singleton<BombMgr>.Instance.Bombs[j].DataModel.CellX == targetRange[i].X && Singleton<BombMgr>.Instance.Bombs[j].DataModel.CellZ == targetRange[i].Z)
                {
                    if (Singleton<BombMgr>.Instance.Bombs[j].DataModel.IsStealth)
                    {
                        continue;
                    }
                    Singleton<BombMgr>.Instance.Bombs[j].DataModel.LeftTime = CommonValue.LinkBomb;
                }
            }
        }
        #endregion

        #region 炸弹爆炸范围内杀死玩家
        // The bomb's own cell is added after the chain pass, so it counts for kills and prop
        // removal but not for chaining.
        targetRange.Add(new GridCell((byte)DataModel.CellX, (byte)DataModel.CellZ));
        for (int i = 0; i < targetRange.Count; i++)
        {
            for (int j = 0; j < Singleton<PlayerMgr>.Instance.OtherPlayers.Count; j++)
            {
                if (Singleton<PlayerMgr>.Instance.OtherPlayers[j].DataModel.CellX == targetRange[i].X && Singleton<PlayerMgr>.Instance.OtherPlayers[j].DataModel.CellZ == targetRange[i].Z)
                {
                    // Only OtherPlayers are checked; the bomb owner's PlayerID is passed to
                    // OnDying.
                    Singleton<PlayerMgr>.Instance.OtherPlayers[j].OnDying(DataModel.PlayerID);
                }
            }

            //格子爆炸杀死道具
            for (int i1 = 0; i1 < Singleton<SceneMgr>.Instance.Props.Count; i1++)
            {
                var prop = Singleton<SceneMgr>.Instance.Props[i1];
                if (prop.DataModel.CellX == targetRange[i].X && prop.DataModel.CellZ == targetRange[i].Z)
                {
                    Singleton<SceneMgr>.Instance.RemoveProp(prop);
                }
            }
        }
        #endregion

        #region 生成爆炸火焰

        // Arm flames come first and the centre flame (ResC) is appended last; BombMgr creates one
        // Explode unit per entry.
        List<ExplodeDataModel> explodeModels = GetExplodeRange();//火炎
        explodeModels.Add(new ExplodeDataModel(DataModel.CellX, DataModel.CellZ) { ModelName = DataModel.FxCfg.ResC });
        for (int m = 0; m < explodeModels.Count; m++)
        {
            Singleton<BombMgr>.Instance.CreateExplode(explodeModels[m]);
        }
        #endregion

        List<FixedNpc> desFixedNpcs = GetBombFixedNpc();//随机生成道具
        for (int j = 0; j < desFixedNpcs.Count; j++)
        {
            // The alive check comes before DestroyBox, so a drop is rolled only for a box that was
            // still alive; DestroyBox is called either way.
            if (desFixedNpcs[j].m_blIsAlive)
                GenerateProp(desFixedNpcs[j].DataModel.CellX, desFixedNpcs[j].DataModel.CellZ);//generate item

            desFixedNpcs[j].DestroyBox(DataModel.PlayerID);
        }
    }
    private void GenerateProp(int x, int z)
    {
        Dictionary<int, PropConfig> props = PropConfig.Get();
        // Random.Range with int bounds excludes the upper bound, so every index of propIDs can be
        // picked.
        int newPropID = (int)CommonValue.propIDs[UnityEngine.Random.Range(0, CommonValue.propIDs.Length)];
        PropConfig newItemCfg = null;
        // An ID of -1 skips the config lookup and leaves newItemCfg null for CreateProp. An
        // unknown ID logs an error and drops nothing.
        if (newPropID != -1 && !props.TryGetValue(newPropID, out newItemCfg))
        {
            Debug.LogError("Bomb.cs GenerateProp newPropID:" + newPropID);
            return;
        }
        //需配置----怪物掉落注意怪物掉落若是空测不掉落不做处理
        if (UnityEngine.Random.Range(1, 101) <= CommonValue.DropProbability)
        {
            Singleton<SceneMgr>.Instance.CreateProp(DataModel.PlayerID, x, z, newItemCfg);
        }
    }

    /// <summary>
    /// 获取炸弹范围能炸的箱子
    /// </summary>
    /// <returns></returns>
    private List<FixedNpc> GetBombFixedNpc()
    {
        // Collects live breakable boxes on the bomb's own cell first, then scans left, right, down
        // and up.
        Vector3 bornPos = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);
        List<FixedNpc> fixedNpcs = new List<FixedNpc>();

        for (int i = 0; i < Singleton<NpcMgr>.Instance.FixedNpcs.Count; i++)
        {
            if (Singleton<NpcMgr>.Instance.FixedNpcs[i].m_blIsAlive &&
                Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellX == DataModel.CellX &&
                Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellZ == DataModel.CellZ &&
                Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
            {
                fixedNpcs.Add(Singleton<NpcMgr>.Instance.FixedNpcs[i]);
            }
        }

        #region not  Optimized
        
        //向左循环
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            // Step i is i units from the bomb's cell position along -X; each step is converted
            // back to a cell with GetCell.
            Vector3 offset = new Vector3(-i, 0, 0);
            Vector3 targetBox = offset + bornPos;//目标格子坐标
            // Leaving the map ends the arm.
            if (!Singleton<SceneInterface>.Instance.CheckPosInMap(targetBox))//check not in the map
            {
                break;
            }
            int tempPosX = 0;
            int tempPosZ = 0;
            Singleton<SceneInterface>.Instance.GetCell(targetBox, ref tempPosX, ref tempPosZ);
           
            // The arm goes on only through cells with no live blocking NPC. A live CanDestroy NPC
            // is collected and ends the arm, while UnDestroy or StealthBlock ends it without
            // collecting. For example, with radius 3 and a box two cells away, cells 1 and 2 are
            // checked, the box is added, and cell 3 is never reached.
            bool isNeedContinue = true;
            for (int j = 0; j < Singleton<NpcMgr>.Instance.FixedNpcs.Count; j++)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[j].m_blIsAlive &&
                    Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.CellX == tempPosX &&
                    Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.CellZ == tempPosZ)
                {
                    if (Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                    {
                        fixedNpcs.Add(Singleton<NpcMgr>.Instance.FixedNpcs[j]);
                        isNeedContinue = false;
                    }
                    else if (Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.StealthBlock)
                    {
                        isNeedContinue = false;
                    }
                }
            }
            if (isNeedContinue)
            {
                continue;
            }
            else
            {
                break;
            }
        }

        //向右循环
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            // Same rule as the left arm, stepping along +X.
            Vector3 offset = new Vector3(i, 0, 0);
            Vector3 targetBox = offset + bornPos;//目标格子坐标
            if (!Singleton<SceneInterface>.Instance.CheckPosInMap(targetBox))//check not in the map
            {
                break;
            }
            int tempPosX = 0;
            int tempPosZ = 0;
            Singleton<SceneInterface>.Instance.GetCell(targetBox, ref tempPosX, ref tempPosZ);

            bool isNeedContinue = true;
            for (int j = 0; j < Singleton<NpcMgr>.Instance.FixedNpcs.Count; j++)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[j].m_blIsAlive &&
                    Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.CellX == tempPosX &&
                    Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.CellZ == tempPosZ)
                {
                    if (Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                    {
                        fixedNpcs.Add(Singleton<NpcMgr>.Instance.FixedNpcs[j]);
                        isNeedContinue = false;
                    }
                    else if (Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.StealthBlock)
                    {
                        isNeedContinue = false;
                    }
                }
            }
            if (isNeedContinue)
            {
                continue;
            }
            else
            {
                break;
            }
        }

        //向下循环
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            // Same rule, stepping along -Z.
            Vector3 offset = new Vector3(0, 0, -i);
            Vector3 targetBox = offset + bornPos;//目标格子坐标
            if (!Singleton<SceneInterface>.Instance.CheckPosInMap(targetBox))//check not in the map
            {
                break;
            }
            int tempPosX = 0;
            int tempPosZ = 0;
            Singleton<SceneInterface>.Instance.GetCell(targetBox, ref tempPosX, ref tempPosZ);

            bool isNeedContinue = true;
            for (int j = 0; j < Singleton<NpcMgr>.Instance.FixedNpcs.Count; j++)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[j].m_blIsAlive &&
                    Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.CellX == tempPosX &&
                    Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.CellZ == tempPosZ)
                {
                    if (Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                    {
                        fixedNpcs.Add(Singleton<NpcMgr>.Instance.FixedNpcs[j]);
                        isNeedContinue = false;
                    }
                    else if (Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.StealthBlock)
                    {
                        isNeedContinue = false;
                    }
                }
            }
            if (isNeedContinue)
            {
                continue;
            }
            else
            {
                break;
            }
        }

        //向上循环
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            // Same rule, stepping along +Z.
            Vector3 offset = new Vector3(0, 0, i);
            Vector3 targetBox = offset + bornPos;//目标格子坐标
            if (!Singleton<SceneInterface>.Instance.CheckPosInMap(targetBox))//check not in the map
            {
                break;
            }
            int tempPosX = 0;
            int tempPosZ = 0;
            Singleton<SceneInterface>.Instance.GetCell(targetBox, ref tempPosX, ref tempPosZ);

            bool isNeedContinue = true;
            for (int j = 0; j < Singleton<NpcMgr>.Instance.FixedNpcs.Count; j++)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[j].m_blIsAlive &&
                    Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.CellX == tempPosX &&
                    Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.CellZ == tempPosZ)
                {
                    if (Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                    {
                        fixedNpcs.Add(Singleton<NpcMgr>.Instance.FixedNpcs[j]);
                        isNeedContinue = false;
                    }
                    else if (Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || Singleton<NpcMgr>.Instance.FixedNpcs[j].DataModel.m_CellType == MapCellData.MapCellType.StealthBlock)
                    {
                        isNeedContinue = false;
                    }
                }
            }
            if (isNeedContinue)
            {
                continue;
            }
            else
            {
                break;
            }
        }
#endregion
        return fixedNpcs;
    }

    /// <summary>
    /// For each arm (left, right, down, up), adds a flame for every cell that CheckExplodeRange
    /// reports as empty (3) or breakable (2). The arm stops after a breakable cell, a blocked cell
    /// or the map edge, and its last flame is then renamed to that arm's end model.
    /// </summary>
    private List<ExplodeDataModel> GetExplodeRange()
    {
        List<ExplodeDataModel> desExplodeInfos = new List<ExplodeDataModel>();

        #region not  Optimized
        
        // Stores the list count before each arm, so the end-model rename touches only flames this
        // arm added. Example: radius 3, left cells empty, box, wall gives ResL then ResL, the
        // break, and a rename to [ResL, ResOL]. A wall at the first cell adds nothing and renames
        // nothing.
        int tempIndex = 0;
        // 左方暗爆炸动画
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            ExplodeDataModel newModel = null;
            int typeCode = CheckExplodeRange(-i, 0,out newModel);
            // Codes 2 and 3 both get a flame; code 2 also ends the arm through the check below.
            if (typeCode == 3 || typeCode == 2)
            {
                newModel.ModelName = DataModel.FxCfg.ResL;
                desExplodeInfos.Add(newModel);
            }
            if (typeCode < 3)
                break;
        }
        if (desExplodeInfos.Count > tempIndex)
            desExplodeInfos[desExplodeInfos.Count - 1].ModelName = DataModel.FxCfg.ResOL;
        tempIndex = desExplodeInfos.Count;
        //右方暗爆炸动画
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            ExplodeDataModel newModel = null;
            int typeCode = CheckExplodeRange(i, 0, out newModel);
            if (typeCode == 3 || typeCode == 2)
            {
                newModel.ModelName = DataModel.FxCfg.ResR;
                desExplodeInfos.Add(newModel);
            }
            if (typeCode < 3)
                break;
        }
        if (desExplodeInfos.Count > tempIndex)
            desExplodeInfos[desExplodeInfos.Count - 1].ModelName = DataModel.FxCfg.ResOR;
        tempIndex = desExplodeInfos.Count;
        //下暗爆炸动画
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            ExplodeDataModel newModel = null;
            int typeCode = CheckExplodeRange(0, -i, out newModel);
            if (typeCode == 3 || typeCode == 2)
            {
                newModel.ModelName = DataModel.FxCfg.ResD;
                desExplodeInfos.Add(newModel);
            }
            if (typeCode < 3)
                break;
        }
        if (desExplodeInfos.Count > tempIndex)
            desExplodeInfos[desExplodeInfos.Count - 1].ModelName = DataModel.FxCfg.ResOD;
        tempIndex = desExplodeInfos.Count;

        //上暗爆炸动画
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            ExplodeDataModel newModel = null;
            int typeCode = CheckExplodeRange(0, i, out newModel);
            if (typeCode == 3 || typeCode == 2)
            {
                newModel.ModelName = DataModel.FxCfg.ResU;
                desExplodeInfos.Add(newModel);
            }
            if (typeCode < 3)
                break;
        }
        if (desExplodeInfos.Count > tempIndex)
            desExplodeInfos[desExplodeInfos.Count - 1].ModelName = DataModel.FxCfg.ResOU;

        #endregion

        return desExplodeInfos;
    }
    /// <summary>
    ///  check exist cell that isn't "UnDestroy" 
    /// </summary>
    /// <param name="xPos"></param>
    /// <param name="zPos"></param>
    /// <returns> 0 不存在，1有障碍, 2有可破坏， 3有空地</returns>
    private int CheckExplodeRange(int xPos, int zPos,out ExplodeDataModel newModel)
    {
        // Converts the offset into a cell. It returns 0 with a null newModel off the map;
        // otherwise newModel is created for that cell before the scan. The first live fixed NPC on
        // the cell that is UnDestroy or StealthBlock returns 1, and one that is CanDestroy returns
        // 2. Other cell types are passed over, and a cell without a match returns 3. When a cell
        // holds several NPCs, the order of FixedNpcs decides the result.
        Vector3 bornPos = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX,DataModel.CellZ);
        if (!Singleton<SceneInterface>.Instance.CheckPosInMap(new Vector3(xPos, 0, zPos) + bornPos))
        {
            newModel = null;
            return 0;
        }

        int tempPosX = 0;
        int tempPosZ = 0;
        Singleton<SceneInterface>.Instance.GetCell(new Vector3(xPos, 0, zPos) + bornPos, ref tempPosX, ref tempPosZ);
        newModel = new ExplodeDataModel(tempPosX, tempPosZ);
        for (int i = 0; i < Singleton<NpcMgr>.Instance.FixedNpcs.Count; i++)
        {
            if (Singleton<NpcMgr>.Instance.FixedNpcs[i].m_blIsAlive &&
                Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellX == tempPosX &&
                Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellZ == tempPosZ)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.StealthBlock)
                {
                   return 1;
                }
                else if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                {
                    return 2;
                }
            }
        }
        return 3;

    }

    protected override void ReturnResToPool()
    {
        base.ReturnResToPool();
        // Same Star condition as in LoadModel, so markers are returned only when they were
        // created.
        if (LocalDataMgr.Star <= CommonValue.WarningStar)
            ReturnWarningBoxToPool();
    }

    private void ReturnWarningBoxToPool()
    {
        // The list is cleared afterwards, so a second call returns nothing.
        for (int i = 0, size = _warningBoxList.Count; i < size; i++)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes("warning", _warningBoxList[i]);
        }
        _warningBoxList.Clear();
    }
}
