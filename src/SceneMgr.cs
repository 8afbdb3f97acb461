/*
 * A singleton that owns the battle's list of props and drives one battle frame. InitScene loads
 * the grid data for a map, sets up the scene helpers, battle data and fixed NPCs, and fills the
 * resource pool in advance; Update then ticks the other managers, updates live props and drops
 * dead ones. Props enter through the Create methods and leave through PickUpProp, RemoveProp or
 * Clear. When a player is killed, CreatePointProp and CreateBeKilledProp scatter fly props over
 * free cells, taking cells from a shared list until it runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneMgr : Singleton<SceneMgr>
{
	/// <summary>
	/// Set by InitScene; SceneInterface, NpcMgr and the MapMaxPos calculation all read it there.
	/// </summary>
	public MapGridData gridData;

	/// <summary>
	/// World position of the cell one step beyond the last column and row, computed in InitScene.
	/// </summary>
	public  Vector3 MapMaxPos;

	public SceneMgr()
	{
		Props = new List<Prop> ();
	}

	/// <summary>
	/// Changed only through AddProp and RemoveProp.
	/// </summary>
	public List<Prop> Props{ private set; get;}


	/// <summary>
	/// Returns false and creates nothing when any existing prop, fly props included, already sits
	/// on cell (x, z).
	/// </summary>
	public bool CreateProp( int playerID , int x , int z , PropConfig cfg)
	{
		for( int i=0; i<Props.Count; ++i)
		{
			if( Props[i].DataModel.CellX == x && Props[i].DataModel.CellZ == z)
				return false;
		}

		PropDataModel dataModel = new PropDataModel (playerID,x,z,cfg);
		// Only the listed effect types get a random BattlePoint drawn between GetPropPointMin and
		// GetPropPointMax+1; every other type keeps whatever PropDataModel set.
		switch (cfg.EffectType)
		{
		case (int)PropType.PropAddBombNum:
		case (int)PropType.PropAddBallPower:
		case (int)PropType.PropAddShoeSpeed:
		case (int)PropType.PropAddShield:
		case (int)PropType.PropAddKuangbaoItem:
		case (int)PropType.PropRand:
		case (int)PropType.PropAddNeedleItem:
			dataModel.BattlePoint = (int)UnityEngine.Random.Range(CommonValue.GetPropPointMin,CommonValue.GetPropPointMax+1);
			break;
		default:
			break;
		}
		// AddProp skips a null unit, but the method still reports true.
		Prop prop = UnitFactory.Instance.CreateUnit<Prop,PropDataModel>(UnitType.Prop,dataModel);
		AddProp (prop);

		return true;
	}


	/// <summary>
	/// Drops a killed player's gains as fly props, in this order: needles (only with the needle
	/// skill), one per BallNum, one per BallPower, then shoes. Each drop uses up one cell from
	/// standRange, so once the list is empty the remaining drops are skipped.
	/// </summary>
	public void CreateBeKilledProp(int playerID, List<GridCell> standRange,PlayerDataModel dataModel)
	{
		// This config is used only for the needle drops below.
		PropConfig cfg = PropConfig.Get(112);

		if( dataModel.PropSkillType == PropSkillType.Needle && dataModel.PropNum  > 0)
		{
			for( int i=0; i<dataModel.PropNum ;++i)
			{
				CreateOnBeKilledProp (playerID, dataModel.CellX, dataModel.CellZ, standRange, cfg);
			}
		}
		cfg = PropConfig.Get(101);
		for( int i=0; i<dataModel.BallNum; ++i)
		{
			CreateOnBeKilledProp (playerID, dataModel.CellX, dataModel.CellZ, standRange, cfg);
		}

		cfg = PropConfig.Get(102);
		for( int i=0; i<dataModel.BallPower; ++i)
		{
			CreateOnBeKilledProp (playerID, dataModel.CellX, dataModel.CellZ, standRange, cfg);
		}

		// Shoe count is ceil((TotalSpeed - PlayerStartSpeed + ShoeAddSpeed) / ShoeAddSpeed); with
		// a start speed of 4, ShoeAddSpeed 0.5 and TotalSpeed 5, that gives (5 - 4 + 0.5) / 0.5 =
		// 3.
		int needShoeNum = Mathf.CeilToInt((dataModel.TotalSpeed - CommonValue.PlayerStartSpeed+CommonValue.ShoeAddSpeed) *(1f/CommonValue.ShoeAddSpeed) );
		cfg = PropConfig.Get(111);
		for( int i=0; i<needShoeNum; ++i)
		{
			CreateOnBeKilledProp (playerID, dataModel.CellX, dataModel.CellZ, standRange, cfg);
		}
	}


	/// <summary>
	/// Does nothing when standRange is empty; otherwise the prop flies from (x, z) to a random cell
	/// taken from the caller's list.
	/// </summary>
	public void CreateOnBeKilledProp(int playerID, int x ,int z, List<GridCell> standRange, PropConfig newPropCfg)
	{
		if (standRange.Count > 0)
		{
			// The int overload of Random.Range excludes its upper bound, so the index is always
			// valid.
			GridCell cell = standRange [UnityEngine.Random.Range (0, standRange.Count)];
			// Removing the cell from the caller's list keeps later drops off the same cell.
			standRange.Remove (cell);

			FlyPropDataModel dataModel = new FlyPropDataModel (playerID, x, z, cell.X, cell.Z, newPropCfg);
			dataModel.BattlePoint = (int)UnityEngine.Random.Range(CommonValue.GetPropPointMin,CommonValue.GetPropPointMax+1);

			Prop prop = UnitFactory.Instance.CreateUnit<FlyProp, FlyPropDataModel> (UnitType.FlyProp, dataModel);
			AddProp (prop);
		}
	}


	/// <summary>
	/// Places one score drop first, then hands the same, now shorter, standRange to
	/// CreateBeKilledProp.
	/// </summary>
	public void CreatePointProp(int playerID, List<GridCell> standRange,PlayerDataModel dataModel)
	{	
		//创建积分道具
		if (standRange.Count > 0)
		{
			GridCell cell = standRange [UnityEngine.Random.Range (0, standRange.Count)];
			standRange.Remove (cell);

			// Worth at least KillPlayerMinPoint: the larger of LostBattlePoint and that minimum.
			int pointNum = dataModel.LostBattlePoint > (int)CommonValue.KillPlayerMinPoint? dataModel.LostBattlePoint:(int)CommonValue.KillPlayerMinPoint;

			Dictionary<int, PropConfig> propDic = PropConfig.Get ();
			PropConfig cfg = null;
			// Tier bounds are exclusive: 60 points gives violet, 50 or 30 gives red, and 20 or
			// less gives blue; a missing ID makes the Dictionary indexer throw.
			if( pointNum > 50 )
			{
				cfg = propDic[(int)CommonValue.violetPointID];
			}else if( pointNum > 20){
				cfg = propDic[(int)CommonValue.redPointID];
			}else{
				cfg = propDic[(int)CommonValue.bluePointID];
			}

			FlyPropDataModel dataModel1 = new FlyPropDataModel (playerID, dataModel.CellX, dataModel.CellZ, cell.X, cell.Z, cfg);
			// PickUpProp adds this value to the points of whoever collects it.
			dataModel1.BattlePoint = pointNum;

			Prop prop = UnitFactory.Instance.CreateUnit<FlyProp, FlyPropDataModel> (UnitType.FlyProp, dataModel1);
			AddProp (prop);
		}

		// Runs even when no cell was left for the score drop, in which case the item drops are
		// skipped too.
		CreateBeKilledProp (playerID, standRange , dataModel);
	}

	


	//拾取道具处理
	public void PickUpProp(Player player, Prop  prop )
	{
		// needShow controls the tip, the points and the removal; propCancel controls whether the
		// pickup is counted.
		bool needPlaySound = true;
		bool needShow = true;
		bool propCancel = true;
		int  propType = prop.DataModel.PropCfg.EffectType;
		// A random prop overwrites its own config with a rolled one, so the effect, the tip and
		// the icon below all use the rolled type.
		if( propType == (int)PropType.PropRand)
		{
			prop.DataModel.PropCfg = PropConfig.Get ((int)CommonValue.randomPropIDs[UnityEngine.Random.Range( 0,CommonValue.randomPropIDs.Length)]);
			propType = prop.DataModel.PropCfg.EffectType;
		}
		switch( propType)
		{
		case (int)PropType.PropAddBombNum:
			player.PickUpAddBombNum ();
			break;
		case (int)PropType.PropAddBallPower:
			player.PickUpAddPowerNum ();
			break;
		case (int)PropType.PropAddShoeSpeed:
			player.EatShoeAddSpeed ();
			break;
		case (int)PropType.PropAddShield:
			player.EatHuDun ();
			break;
		case (int)PropType.PropAddKaboomItem:
			player.PickUpAddJiaoShuiSkill ();
			break;
		case (int)PropType.PropAddKuangbaoItem:
			player.EatKuangbao ();
			break;
		case (int)PropType.PropAddGhostTrapItem:
			player.PickUpAddGhostTrapSkill ();
			break;
		// These apply their effect without a sound or a pickup count, but they are still shown,
		// scored and removed.
		case (int)PropType.SpecialBomb:
			player.EatJiaoShui ();
			needPlaySound = false;
			propCancel = false;
			break;
		case (int)PropType.GhostTrap:
			player.EatGhostTrap ();
			needPlaySound = false;
			propCancel = false;
			break;
		// No player effect here; its value arrives through BattlePoint below.
		case (int)PropType.ChangeScore:
			needPlaySound = true;
			break;
		case (int)PropType.PropAddNeedleItem:
			player.PickUpAddNeedleSkill();
			break;
		// Unknown types do nothing, so the prop stays in Props.
		default:
			needPlaySound=false;
			needShow = false;
			propCancel = false;
			break;
		}
		if (propCancel) {
			player.DataModel.PickPropCount++;
		}

		if (needShow) {
			// Sound and tips are only for the Hero; other players get only the effect and the
			// points.
			if (player is Hero) {
				if (needPlaySound) {
					SoundManager.instance.PlayEffectSound (SoundType.PickProp);
				}

				switch (propType) {
				case (int)PropType.PropAddBombNum:
					BattlePanel.Instance.ShowPickUpPropTips (prop.DataModel.PropCfg.PickUpRes, "炸弹+1");
					break;
				case (int)PropType.PropAddBallPower:
					BattlePanel.Instance.ShowPickUpPropTips (prop.DataModel.PropCfg.PickUpRes, "威力+1");
					break;
				case (int)PropType.PropAddShoeSpeed:
					BattlePanel.Instance.ShowPickUpPropTips (prop.DataModel.PropCfg.PickUpRes, "速度+" + CommonValue.ShoeAddSpeed.ToString("f2"));
					break;
				case (int)PropType.ChangeScore:
					BattlePanel.Instance.ShowPickUpPropTips (prop.DataModel.PropCfg.PickUpRes, "积分+" + prop.DataModel.BattlePoint);
					break;
				case (int)PropType.PropAddNeedleItem:
					BattlePanel.Instance.ShowPickUpPropTips (prop.DataModel.PropCfg.PickUpRes, "针+1");
					break;
				default:
					break;
				}
			}	

			// Covers every shown pickup with a positive value, including item props that got
			// random points in CreateProp.
			if (prop.DataModel.BattlePoint > 0)
			{
				player.DataModel.AddBattlePoint (prop.DataModel.BattlePoint, prop.position, true);
			}

			// Runs after the points, because AddBattlePoint reads prop.position before Dispose.
			RemoveProp (prop);
		}
	}


	/// <summary>
	/// Removes from the list by reference after disposing; a null prop is ignored.
	/// </summary>
	public void RemoveProp( Prop prop)
	{
		if (prop != null) {
			prop.Dispose ();
			Props.Remove (prop);
		}
	}

	void AddProp( Prop prop)
	{
		if (prop != null) {
			Props.Add (prop);
		}
	}

	/// <summary>
	/// gridData must be loaded first, because SceneInterface, NpcMgr and MapMaxPos all read it.
	/// </summary>
	public void InitScene( uint mapID )
	{
		gridData= SceneGridCfgMgr.Instance.GetSceneGridDataByMapID(mapID );
		SceneInterface.Instance.InitData (gridData);
		SceneUtils.Instance.InitScene ();

		BattleDataModel.Instance.Init (mapID);

		NpcMgr.Instance.CreateFixedNpc (gridData );

		// For example, a grid of 15 columns and 13 rows gives the position of cell (16, 14).
		MapMaxPos = SceneInterface.Instance.CellPosToVector3 (SceneMgr.Instance.gridData.m_cols+1,SceneMgr.Instance.gridData.m_rows+1);


		// Fills the pool with three instances of each of these six prefabs.
		for( int i=0; i<3; ++i)
		{
			GameResPool.Instance.ReturnUnitRes ("Prop_ballNum", GameResMgr.Instance.GetPropPrefabByName("Prop_ballNum"));
			GameResPool.Instance.ReturnUnitRes ("prop_ballPower", GameResMgr.Instance.GetPropPrefabByName("prop_ballPower"));
			GameResPool.Instance.ReturnUnitRes ("prop_kuangbao", GameResMgr.Instance.GetPropPrefabByName("prop_kuangbao"));
			GameResPool.Instance.ReturnUnitRes ("prop_shield", GameResMgr.Instance.GetPropPrefabByName("prop_shield"));
			GameResPool.Instance.ReturnUnitRes ("fx_qianglijiao", GameResMgr.Instance.GetPropPrefabByName("fx_qianglijiao"));
			GameResPool.Instance.ReturnUnitRes ("fx_xianjing", GameResMgr.Instance.GetPropPrefabByName("fx_xianjing"));
		}

		for( int i=0; i<10; ++i)
		{
			GameObject go = GameResMgr.Instance.GetPropPrefabByName ("newBomb");
			Material otherMat;
			// Caches each bomb instance's SkinnedMeshRenderer material in BombModelMat, keyed by
			// the object, before the instance is pooled.
			if (!BombMgr.Instance.BombModelMat.TryGetValue (go, out otherMat))
			{
				otherMat = go.GetComponentInChildren<SkinnedMeshRenderer> ().material;
				BombMgr.Instance.BombModelMat.Add (go, otherMat);
			}
			GameResPool.Instance.ReturnUnitRes ("newBomb", go);

			// At or below WarningStar, 13 warning objects are added on each of the 10 passes, 130
			// in all.
			if (LocalDataMgr.Star <= CommonValue.WarningStar) {
				for (int j = 0; j < 13; ++j) {
					GameResPool.Instance.ReturnUnitRes ("warning", GameResMgr.Instance.GetNpcPrefabByName("warning"));
				}
			}
		}

		// Fills the pool with ten instances of each of the nine explosion pieces.
		for (int i = 0; i < 10; ++i) {
			GameResPool.Instance.ReturnUnitRes ("ExplodeC", GameResMgr.Instance.GetPropPrefabByName("ExplodeC"));
			GameResPool.Instance.ReturnUnitRes ("ExplodeD", GameResMgr.Instance.GetPropPrefabByName("ExplodeD"));
			GameResPool.Instance.ReturnUnitRes ("ExplodeL", GameResMgr.Instance.GetPropPrefabByName("ExplodeL"));
			GameResPool.Instance.ReturnUnitRes ("ExplodeOD", GameResMgr.Instance.GetPropPrefabByName("ExplodeOD"));
			GameResPool.Instance.ReturnUnitRes ("ExplodeOL", GameResMgr.Instance.GetPropPrefabByName("ExplodeOL"));
			GameResPool.Instance.ReturnUnitRes ("ExplodeOR", GameResMgr.Instance.GetPropPrefabByName("ExplodeOR"));
			GameResPool.Instance.ReturnUnitRes ("ExplodeOU", GameResMgr.Instance.GetPropPrefabByName("ExplodeOU"));
			GameResPool.Instance.ReturnUnitRes ("ExplodeR", GameResMgr.Instance.GetPropPrefabByName("ExplodeR"));
			GameResPool.Instance.ReturnUnitRes ("ExplodeU", GameResMgr.Instance.GetPropPrefabByName("ExplodeU"));
		}
	}

	/// <summary>
	/// Managers tick first, then props, and battle data last.
	/// </summary>
	public void Update()
	{
		PlayerMgr.Instance.Update ();
		BombMgr.Instance.Update ();
		BuffMgr.Instance.Update ();
		FxManager.Instance.Update ();
		SkillMgr.Instance.Update ();
		NpcMgr.Instance.Update ();

		// The index advances only when a prop survives, because RemoveProp shifts the next prop
		// into slot i.
		for( int i=0; i< Props.Count; )
		{
			if (Props[i].m_blIsAlive) 
			{
				Props[i].Update ();
				++i;
			}
			else
			{
				RemoveProp (Props[i]);
			}
		}

		BattleDataModel.Instance.Update ();
	}

	public void Clear()
	{
		// No increment: each RemoveProp shrinks the list, so the loop ends when it is empty.
		for (int i = 0; i < Props.Count; ) {
			RemoveProp (Props [i]);
		}
		BuffMgr.Instance.Clear ();
		PlayerMgr.Instance.Clear ();
		NpcMgr.Instance.Clear ();
		SceneUtils.Instance.ClearSceneData ();
		BombMgr.Instance.Clear ();
		GameResPool.Instance.ClearAllRes ();
		FxManager.Instance.Clear ();
		SkillMgr.Instance.Clear ();
		BattleDataModel.Instance.Clear ();

		PopMessageItemMgr.Instance.Clear ();
	}
}
