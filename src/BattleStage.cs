/*
 * Runs the battle phase of the game. On entry it picks a random map and, on the first battle only,
 * starts loading the battle scene asynchronously. Each frame until setup finishes, Update reports
 * load progress through an event. Once the scene is ready, Update swaps in the map's scene
 * prefabs, initialises the scene manager, spawns the local hero and opponents on random born
 * cells, and fires the start events. LateUpdate drives the scene manager, and End reports the
 * finished level and resets per-battle state so the next Begin sets everything up again.
 */
using UnityEngine;

public class BattleStage : GameStage {

    /// <summary>
    /// Set only when Begin starts a load; End nulls it, so later battles rely on hasLoadBattle
    /// instead.
    /// </summary>
    AsyncOperation sceneAsync;

    /// <summary>
    /// Guards the one-time setup in Update; End resets it, so each battle runs setup once.
    /// </summary>
    bool isStageStartRun;

    /// <summary>
    /// Stays true after the first load, so later Begins skip LoadSceneAsync and Update can set up
    /// immediately.
    /// </summary>
    bool hasLoadBattle;

    MapConfig newMap;

    /// <summary>
    /// The scene and prop objects survive End; they are destroyed during the next battle's setup,
    /// before the new map's ones are fetched.
    /// </summary>
    GameObject scene;

    GameObject sceneProps;

    public BattleStage() : base(){
        
    }

    public override void Begin()
    {
        base.Begin();

        // Chosen on every Begin, so each battle may use a different map even when the scene is not
        // reloaded.
        newMap = Singleton<MapConfigMgr>.Instance.GetRandomMap();

        if(!hasLoadBattle){
            sceneAsync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("Battle1");
        }

        // The level name is built from the map ID, and End must report the same name, so End reads
        // newMap before clearing it.
        Umeng.GA.StartLevel("battle_" + newMap.m_mapID);
    }

    public override void Update()
    {
        base.Update();

        if (!isStageStartRun)
        {
            // Nothing to wait for yet: there is neither an earlier load nor a pending one.
            if (!hasLoadBattle && sceneAsync == null)
            {
                return;
            }
            if (sceneAsync != null)
            {
                Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs()
                {
                    Result = sceneAsync.progress
                });
            }
            // The short-circuit matters: after the first battle sceneAsync is null, and only
            // hasLoadBattle being true keeps isDone from being read on it.
            if (hasLoadBattle || sceneAsync.isDone)
            {
                if (sceneProps != null)
                {
                    GameObject.DestroyImmediate(sceneProps);
                    sceneProps = null;
                }

                if (scene != null)
                {
                    GameObject.DestroyImmediate(scene);
                    scene = null;
                }

                // A map with an empty Scene or SceneProps name leaves the matching field null.
                if(!string.IsNullOrEmpty(newMap.Scene)){
                    scene = Singleton<GameResMgr>.Instance.GetPrefabByName(newMap.Scene, "Scene");
                }
                if(!string.IsNullOrEmpty(newMap.SceneProps)){
                    sceneProps = Singleton<GameResMgr>.Instance.GetPrefabByName(newMap.SceneProps, "SceneProps");
                }

                Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);

                isStageStartRun = true;
                hasLoadBattle = true;

                Singleton<SceneMgr>.Instance.InitScene(newMap.m_mapID);

                SoundManager.instance.PlayBack(SoundType.BattleBG);

                int totalBornCount = Singleton<SceneInterface>.Instance.BornMapCellList.Count;
                // Integer Random.Range excludes the upper bound, so this picks a valid index into
                // the born-cell list.
                int selfBornIndex = UnityEngine.Random.Range(0, totalBornCount);

                // When a local choice is zero, the bomb and bomb effect IDs fall back to fixed
                // defaults.
                Singleton<PlayerMgr>.Instance.CreateHero(Singleton<SceneInterface>.Instance.BornMapCellList[selfBornIndex].m_cellX,
                                                         Singleton<SceneInterface>.Instance.BornMapCellList[selfBornIndex].m_cellZ,
                                                         LocalDataMgr.RoleID,
                                                         LocalDataMgr.BombID == 0 ? 701 : LocalDataMgr.BombID,
                                                         LocalDataMgr.BombFxID == 0 ? 101 : LocalDataMgr.BombFxID,
                                                         LocalDataMgr.RoleFxID == 0 ? 0 : LocalDataMgr.RoleFxID);

                // Integer Range excludes 4, so this spawns 1, 2 or 3 skinned opponents.
                int otherPlayerCount = UnityEngine.Random.Range(1, 4);
                // The remaining born cells go to normal opponents. For example, 8 cells with 2
                // skinned opponents leaves 8 - 2 - 1 = 5; a result of zero or less means no normal
                // opponents.
                int otherNormalPlayerCount = totalBornCount - otherPlayerCount - 1;

                int index = 0;
                if (otherNormalPlayerCount > 0)
                {
                    // Normal opponents take the first cells in list order, skipping the hero's
                    // cell.
                    for ( ; index < totalBornCount; index++)
                    {
                        if (index == selfBornIndex)
                        {
                            continue;
                        }
                        Singleton<PlayerMgr>.Instance.CreatePlayer(Singleton<SceneInterface>.Instance.BornMapCellList[index].m_cellX,
                                                               Singleton<SceneInterface>.Instance.BornMapCellList[index].m_cellZ,
                                                               (int)CommonValue.roleIDs[Random.Range(0, CommonValue.roleIDs.Length)],
                                                               CommonValue.bombConfigIDs[Random.Range(0, CommonValue.bombConfigIDs.Length)],
                                                               CommonValue.bombFxConfigIDs[Random.Range(0, CommonValue.bombFxConfigIDs.Length)],
                                                               0);
                        otherNormalPlayerCount--;
                        if (otherNormalPlayerCount <= 0)
                        {
                            // A break skips the loop's own increment, so this step moves index
                            // past the last filled cell and the second loop starts on a fresh one.
                            index++; //value auto add 1
                            break;
                        }
                    }
                }

                int i = 0;
                if (otherPlayerCount > 0)
                {                  
                    // Continues from where the first loop stopped and gives skinned opponents the
                    // next free cells. It stops after otherPlayerCount players or when the cells
                    // run out, so fewer may be spawned on small maps.
                    for ( ; index < totalBornCount; index++)
                    {
                        if (index == selfBornIndex)
                        {
                            continue;
                        }
                        Singleton<PlayerMgr>.Instance.CreatePlayer(Singleton<SceneInterface>.Instance.BornMapCellList[index].m_cellX,
                                                               Singleton<SceneInterface>.Instance.BornMapCellList[index].m_cellZ,
                                                               (int)CommonValue.skinRoleIDs[Random.Range(0, CommonValue.skinRoleIDs.Length)],
                                                               CommonValue.bombConfigIDs[Random.Range(0, CommonValue.bombConfigIDs.Length)],
                                                               CommonValue.bombFxConfigIDs[Random.Range(0, CommonValue.bombFxConfigIDs.Length)],
                                                               0);
                        i++;
                        if (i >= otherPlayerCount)
                        {
                            break;
                        }
                    }
                }

                Singleton<EventManager>.Instance.FireEvent("BattlePointChange", this, null);

                Singleton<EventManager>.Instance.FireEvent("GameStart", this, null);

                // The guide panel appears in the first CommonValue.GuidePanelCount battles,
                // counted in LocalDataMgr.
                if (LocalDataMgr.GuidePanelCount < CommonValue.GuidePanelCount)
                {
                    LocalDataMgr.GuidePanelCount ++;
                    Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GuidePanel, null);
                }
            }         
        }
    }

    public override void LateUpdate(){
        // The scene manager advances only while this stage is current, and only through
        // LateUpdate.
        Singleton<SceneMgr>.Instance.Update();
    }

    public override void End()
    {
        base.End();
        Umeng.GA.FinishLevel("battle_" + newMap.m_mapID);
        // hasLoadBattle is left true, so the next Begin does not reload the scene.
        sceneAsync = null;
        isStageStartRun = false;
        newMap = null;
        Singleton<SceneMgr>.Instance.Clear();
        SoundManager.instance.StopBack(SoundType.BattleBG);
    }
}
