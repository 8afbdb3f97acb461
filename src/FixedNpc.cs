/*
 * Places a static map cell object at a grid cell. InitData takes the data model and puts the unit
 * at its cell. For every cell type except grass it adds a unit-sized collider and a carving nav
 * obstacle. It then loads a pooled model chosen by cell type and moves the model onto the "Box"
 * layer. DestroyBox gives the destroying player a random point award, hides the unit and hands it
 * to the NPC manager, and ReLife shows it again.
 */
using System;
using UnityEngine;

public class FixedNpc : UnitBase
{
	public FixedNpcDataModel DataModel;

	public FixedNpc(UnitType type) : base(type)
	{
	}

	public override void InitData<T>(T arg)
	{
		// InitBase and LoadModel both read DataModel, so it is set first. An argument of any other
		// type leaves it null through the `as` cast.
		DataModel = arg as FixedNpcDataModel;
		InitBase();
		LoadModel();
		SetLayer(modelContainerTF, LayerMask.NameToLayer("Box"));
	}

	protected override void InitBase()
	{
		m_bornPosition = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);
		// Grass gets neither collider nor obstacle, so it blocks no movement or nav paths. Every
		// other cell type has its cell carved out of the navmesh.
		if (DataModel.m_CellType != MapCellData.MapCellType.Grass)
		{
			BoxCollider boxCollider = _modelContainer.AddComponent<BoxCollider>();
			boxCollider.size = new Vector3(1f, 1f, 1f);
			boxCollider.center = new Vector3(0f, 0.3f, 0f);
			NavMeshObstacle navMeshObstacle = _modelContainer.AddComponent<NavMeshObstacle>();
			navMeshObstacle.carving = true;
			navMeshObstacle.center = new Vector3(0f, 0.3f, 0f);
		}
	}

	protected override void LoadModel()
	{
		switch (DataModel.m_CellType)
		{
		case MapCellData.MapCellType.None:
			Debug.LogWarning("LoadModel");
			break;
		case MapCellData.MapCellType.CanDestroy:
			m_resName = Singleton<BattleDataModel>.Instance.MapConfig.CanDestroy;
			_resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
			AddResModelToContainer(0.7f);
			// Names follow resource name, then Z, underscore, X. For example, cell X=3, Z=5 gives
			// the resource name followed by "5_3".
			_modelContainer.name = m_resName + DataModel.CellZ + "_" + DataModel.CellX;
			break;
		case MapCellData.MapCellType.UnDestroy:
			m_resName = Singleton<BattleDataModel>.Instance.MapConfig.UnDestroy;
			_resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
			AddResModelToContainer(0.7f);
			_modelContainer.name = m_resName + DataModel.CellZ + "_" + DataModel.CellX;
			break;
		case MapCellData.MapCellType.Grass:
			m_resName = Singleton<BattleDataModel>.Instance.MapConfig.Grass;
			_resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
			AddResModelToContainer(1f);
			_modelContainer.name = Singleton<BattleDataModel>.Instance.MapConfig.Grass + DataModel.CellZ + "_" + DataModel.CellX;
			break;
		// StealthBlock and Water use fixed resource names instead of the map config entries.
		case MapCellData.MapCellType.StealthBlock:
			m_resName = "StealthBlock";
			_resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
			AddResModelToContainer(0.7f);
			_modelContainer.name = "StealthBlock" + DataModel.CellZ + "_" + DataModel.CellX;
			break;
		case MapCellData.MapCellType.Water:
			m_resName = "RiverBlock";
			_resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
			AddResModelToContainer(0.7f);
			_modelContainer.name = "RiverBlock" + DataModel.CellZ + "_" + DataModel.CellX;
			break;
		default:
			Debug.LogWarning("LoadModel");
			break;
		}
	}

	public void DestroyBox(int byPlayerID)
	{
		// The max is raised by 1 before flooring so that Max itself can be drawn. With Min 1 and
		// Max 3, the float lies in 1..4 and floors to 1, 2 or 3, or to 4 only on an exact
		// upper-bound draw.
		Singleton<PlayerMgr>.Instance.GetPlayer(byPlayerID).DataModel.AddBattlePoint(Mathf.FloorToInt(UnityEngine.Random.Range((float)CommonValue.DestroyBoxPointMin, (float)(CommonValue.DestroyBoxPointMax + 1u))), position);
		// Dispose runs before the manager is told, so the unit is already hidden and stamped with
		// its death time.
		Dispose();
		Singleton<NpcMgr>.Instance.DestroyNpc(this);
	}

	public override void Dispose()
	{
		_modelContainer.SetActive(false);
		m_blIsAlive = false;
		// Records when the cell went away. ReLife does not clear this value.
		DataModel.DeadTime = Time.time;
	}

	/// <summary>
	/// Undoes Dispose's hiding and alive flag only. The collider and model set up in InitData stay
	/// as they were.
	/// </summary>
	public void ReLife()
	{
		_modelContainer.SetActive(true);
		m_blIsAlive = true;
	}
}
