/*
 * Extends Player with UI-facing events and a stand marker. After base init and on every respawn,
 * it fires events carrying ball count, ball power, speed, a fixed prop type list and prop count.
 * LoadModel also takes a "stand" object from the resource pool. Update keeps that marker at the
 * hero's current cell raised by StandBoxHeight, and ReturnResToPool gives it back. OnRelife resets
 * data, may swap the model, and respawns the hero at a random born cell with an invincibility
 * buff.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Hero : Player
{
	private GameObject standBox;

	public Hero(UnitType type) : base(type)
	{
	}

	public override void InitData<T>(T arg)
	{
		// The events below read DataModel, so they follow the base call.
		base.InitData(arg);
		Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs
		{
			Result = DataModel.TotalBallNum
		});
		Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs
		{
			Result = DataModel.TotalBallPower
		});
		Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs
		{
			Result = DataModel.TotalSpeed
		});
		Singleton<EventManager>.Instance.FireEvent("PropTypeChange", this, new StringResultEventArgs
		{
			Result = "z-jinenganniu4,z-jinenganniu5,z-jinenganniu6"
		});
		Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs
		{
			Result = DataModel.PropNum
		});
	}

	protected override void InitBase()
	{
		base.InitBase();
		_modelContainer.name = "Hero";
	}

	protected override void LoadModel()
	{
		base.LoadModel();
		CreateStandBox();
	}

	private void CreateStandBox()
	{
		standBox = Singleton<GameResPool>.Instance.GetNPCUnitRes("stand");
		// This is only a first placement; Update snaps the marker to the cell centre afterwards.
		standBox.transform.position = position;
	}

	public override void Update()
	{
		base.Update();
		// The null check covers the marker after it has been returned to the pool. While dying or
		// dead, the marker stays where it last was.
		if (!DataModel.IsDying && !DataModel.IsDead && standBox != null)
		{
			standBox.transform.position = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ) + new Vector3(0f, CommonValue.StandBoxHeight, 0f);
		}
	}

	protected override void ReturnResToPool()
	{
		base.ReturnResToPool();
		ReturnStandBoxToPool();
	}

	private void ReturnStandBoxToPool()
	{
		if (standBox != null)
		{
			Singleton<GameResPool>.Instance.ReturnUnitRes("stand", standBox);
		}
		// Cleared in every case, so a second return cannot hand the same object to the pool twice.
		standBox = null;
	}

	public override void OnRelife(int configID)
	{
		BHTreeData.ReLife();
		// The old config id is captured before DataModel.ReLife replaces it, so a change of config
		// can be detected below.
		int id = DataModel.Cfg.Id;
		DataModel.ReLife(configID);
		Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs
		{
			Result = DataModel.TotalBallNum
		});
		Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs
		{
			Result = DataModel.TotalBallPower
		});
		Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs
		{
			Result = DataModel.TotalSpeed
		});
		Singleton<EventManager>.Instance.FireEvent("PropTypeChange", this, new StringResultEventArgs
		{
			Result = "z-jinenganniu4,z-jinenganniu5,z-jinenganniu6"
		});
		Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs
		{
			Result = DataModel.PropNum
		});
		if (id != configID)
		{
			ChangeModel();
			BattlePanel.Instance.SetHero(Singleton<PlayerMgr>.Instance.CurHero);
		}
		for (int i = 0; i < materials.Count; i++)
		{
			materials[i].shader = normalShader;
		}
		// Integer Range excludes the upper bound, so any index in the list can be picked. The list
		// must be non-empty, or the indexing below throws.
		int num = UnityEngine.Random.Range(0, Singleton<SceneInterface>.Instance.BornMapCellList.Count);
		position = Singleton<SceneInterface>.Instance.CellPosToVector3(Singleton<SceneInterface>.Instance.BornMapCellList[num].m_cellX, Singleton<SceneInterface>.Instance.BornMapCellList[num].m_cellZ);
		int cellX = 0;
		int cellZ = 0;
		// Converting the chosen position back to a cell keeps CellX and CellZ matching it.
		Singleton<SceneInterface>.Instance.GetCell(position, ref cellX, ref cellZ);
		DataModel.CellX = cellX;
		DataModel.CellZ = cellZ;
		Singleton<FxManager>.Instance.Add(position, "fx_fuhuo", FxType.SingleWithoutFactor, 1);
		Singleton<BuffMgr>.Instance.AddBuff(ID, (int)BuffEnum.Invincible, 0, 0, 0f);
		PlayAction("idle");
	}
}
