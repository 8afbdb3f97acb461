/*
 * Keeps inactive copies of spawned unit and effect objects for reuse, keyed by resource name. Each
 * Get method takes the oldest pooled copy for that name, or asks GameResMgr for a new instance
 * when none is pooled, and makes sure the result is active. ReturnUnitRes deactivates an object
 * and parks it under SceneUtils' pool root, and ClearAllRes destroys everything pooled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResPool:Singleton<GameResPool>
{
	//RESPOOL
	//资源对象池(key为资源名称，value为资源游戏对象)
	private Dictionary<string,List<GameObject>> _dictResPool;

	public GameResPool () 
	{
		_dictResPool = new Dictionary<string, List<GameObject>> ();
	}

	#region GetUnitRes

	public GameObject GetNPCUnitRes(string resName)
	{
		GameObject res = null;
		// Lists are keyed by name only, so every Get method draws from the same list for a given
		// name. RemoveAt(0) hands out the copy that was returned earliest.
		if (_dictResPool.ContainsKey (resName)) 
		{
			List<GameObject> resList = _dictResPool [resName];
			if (resList != null && resList.Count > 0) 
			{
				res = resList[0];
				resList.RemoveAt(0);
			}
		}

		if (res == null) 
		{
			res = Singleton<GameResMgr>.Instance.GetNpcPrefabByName (resName);
		}

		// Pooled copies come back deactivated, so they are switched on here; a null from
		// GameResMgr is passed on unchanged.
		if (res != null && !res.activeSelf) res.SetActive (true);
		
		return res;
	}

	public GameObject GetPlayerUnitRes(string resName)
	{
		GameObject res = null;
		if (_dictResPool.ContainsKey (resName)) 
		{
			List<GameObject> resList = _dictResPool [resName];
			if (resList != null && resList.Count > 0) 
			{
				res = resList[0];
				resList.RemoveAt(0);
			}
		}
		
		if (res == null) 
		{
			res = Singleton<GameResMgr>.Instance.GetRolePrefabByName (resName);
		}

		if (res != null && !res.activeSelf) res.SetActive (true);
		
		return res;
	}

	public GameObject GetPropUnitRes(string resName)
	{
		GameObject res = null;
		if (_dictResPool.ContainsKey (resName)) 
		{
			List<GameObject> resList = _dictResPool [resName];
			if (resList != null && resList.Count > 0) 
			{
				res = resList[0];
				resList.RemoveAt(0);
			}
		}
		
		if (res == null) 
		{
			res = Singleton<GameResMgr>.Instance.GetPropPrefabByName (resName);
		}
		
		if (res != null && !res.activeSelf) res.SetActive (true);
		
		return res;
	}
	#endregion

	#region Fx
	public GameObject GetFxRes(string resName)
	{
		GameObject res = null;
		if (_dictResPool.ContainsKey (resName)) 
		{
			List<GameObject> resList = _dictResPool [resName];
			if (resList != null && resList.Count > 0) 
			{
				res = resList[0];
				resList.RemoveAt(0);
			}
		}
		
		if (res == null) 
		{
			res = Singleton<GameResMgr>.Instance.GetFxByName (resName);
		}
		
		if (res != null && !res.activeSelf) res.SetActive (true);
		
		return res;
	}
	#endregion

	#region Return Res
	public void ReturnUnitRes(UnitBase unit)
	{
		if (unit == null)
		{
			return;
		}
		ReturnUnitRes(unit.m_resName, unit.ResModel);
	}

	public void ReturnUnitRes(string resName, GameObject displayObject)
	{
		// Without a name the object has no pool to join, so it is destroyed immediately instead.
		if (string.IsNullOrEmpty(resName) || displayObject == null) 
		{
			if (displayObject != null)
			{
				GameObject.DestroyImmediate(displayObject);
			}
			return;
		}

		List<GameObject> m_resList;
		if (_dictResPool.ContainsKey (resName)) 
		{
			m_resList = _dictResPool [resName];
			// Each name holds at most 100 pooled objects; further returns are destroyed instead of
			// kept.
			if (m_resList.Count >= 100)
			{
				GameObject.DestroyImmediate(displayObject);
				return;
			}
		} else 
		{
			m_resList = new List<GameObject>();
			_dictResPool.Add(resName, m_resList);
		}

		displayObject.SetActive (false);
		m_resList.Add (displayObject);
		// Reparented under the pool root so a pooled object leaves whatever hierarchy it was in
		// while in use.
		displayObject.transform.SetParent (Singleton<SceneUtils>.Instance.m_resPoolRootTransform);
	}
	#endregion

	public void ClearAllRes()
	{
		if (_dictResPool != null && _dictResPool.Count > 0) 
		{
			var keys = _dictResPool.Keys;
			foreach (var key in keys) {
				List<GameObject> m_resList = _dictResPool[key];
				if (m_resList != null) {
					for (int i = 0; i < m_resList.Count; i++) {
						if (m_resList[i] != null) {
							GameObject.DestroyImmediate (m_resList [i]);
							m_resList [i] = null;
						}
					}
				}
			}
			// With every pooled object destroyed, the dictionary is emptied, so later Get calls
			// create new instances.
			_dictResPool.Clear ();
		}
	}
}
