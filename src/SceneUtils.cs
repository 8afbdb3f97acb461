/*
 * Creates the scene's grouping transforms and parents spawned units under them. InitScene replaces
 * any existing SceneParent under the GameOnly object with a fresh one holding five empty roots.
 * AddUnit relies on those roots existing, and ClearSceneData drops the references without
 * destroying the objects.
 */
using System;
using UnityEngine;

public class SceneUtils : Singleton<SceneUtils>
{
    public Transform m_fixedNpcRootTransform { get; private set; }
    public Transform m_npcRootTransform { get; private set; }
    public Transform m_playerRootTransform { get; private set; }
    public Transform m_otherRootTransform { get; private set; }

    public Transform m_resPoolRootTransform { get; private set; }

    /// <summary>
    /// Player and Hero share one root, and any unit type without its own case goes to OtherRoot.
    /// The unit is then placed at its born position.
    /// </summary>
    public void AddUnit(UnitBase unit)
    {
        Transform patrenTF;
        switch (unit.Type)
        {
            case UnitType.Npc:
                patrenTF = m_npcRootTransform;
                break;
            case UnitType.FixedNpc:
                patrenTF = m_fixedNpcRootTransform;
                break;
            case UnitType.Player:
            case UnitType.Hero:
                patrenTF = m_playerRootTransform;
                break;
            default:
                patrenTF = m_otherRootTransform;
                break;
        }

        // Before InitScene or after ClearSceneData the chosen root is null, which in Unity leaves
        // the unit at the scene root.
        unit.modelContainerTF.parent = patrenTF;

        unit.position = unit.m_bornPosition;
    }

    public void InitScene()
    {
        InitRootTransform();
    }

    private void InitRootTransform()
    {
        // A GameOnly object must exist in the scene, because its transform becomes the new parent.
        GameObject goGameOnly = GameObject.Find("GameOnly");
        GameObject go = GameObject.Find("SceneParent");
        if (go != null)
        {
            // DestroyImmediate removes the previous hierarchy, along with any units still under
            // it, before the new SceneParent is created.
            GameObject.DestroyImmediate(go);
        }
        Transform tf = new GameObject("SceneParent").transform;
        tf.parent = goGameOnly.transform;

        m_fixedNpcRootTransform = CreateUnitRoot("FixedNpcRoot", tf);
        m_npcRootTransform = CreateUnitRoot("NpcRoot", tf);
        m_playerRootTransform = CreateUnitRoot("PlayerRoot", tf);
        m_otherRootTransform = CreateUnitRoot("OtherRoot", tf);
        m_resPoolRootTransform = CreateUnitRoot("ResPoolRoot", tf);
        // Anything parented to the pool root moves with it to -100 on every axis.
        m_resPoolRootTransform.transform.position = new Vector3(-100f, -100f, -100f);
    }

    private Transform CreateUnitRoot(string rootName, Transform rootParent)
    {
        GameObject rootGO = new GameObject(rootName);
        Transform rootTf = rootGO.transform;
        rootTf.parent = rootParent;

        return rootTf;
    }

    public void ClearSceneData()
    {
        m_fixedNpcRootTransform = null;
        m_npcRootTransform = null;
        m_playerRootTransform = null;
        m_otherRootTransform = null;
        m_resPoolRootTransform = null;
    }
}
