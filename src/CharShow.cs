/*
 * Keeps one persistent scene object that holds six preview characters and shows only the one
 * matching the chosen role. Show loads the CharShow prefab through GameResMgr and makes sure it
 * carries this component. It then finds the six children under root by path and stores the preview
 * camera's render target in a static field. Awake registers the first instance as the singleton
 * and subscribes to ChooseRoleIDChange. The event handler reads LocalDataMgr.RoleID and toggles
 * the children, so it needs the six fields that Show fills.
 */
using System;
using UnityEngine;

public class CharShow : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to reach Awake; any later instance destroys itself and leaves this
    /// unchanged.
    /// </summary>
    public static CharShow Instance { get; private set; }

    public GameObject showChar1;
    public GameObject showChar2;
    public GameObject showChar3;
    public GameObject showChar4;
    public GameObject showChar5;
    public GameObject showChar6;
    /// <summary>
    /// Static so other code can read the preview camera's target texture without a reference to the
    /// instance; the shown code assigns it only in Show.
    /// </summary>
    public static RenderTexture CameraTargetTexture;

    public static void Show()
    {
        GameObject go = GameResMgr.Instance.GetPrefabByName("CharShow");
        CharShow mgr = go.GetComponent<CharShow>();
        if (mgr == null)
        {
            // On an active object AddComponent runs Awake at once, so the singleton setup and
            // event subscription happen before the fields below are filled.
            mgr = go.AddComponent<CharShow>();
        }
        // Transform.Find returns null for a missing path and the .gameObject access then throws,
        // so these paths must match the prefab's hierarchy exactly.
        mgr.showChar1 = go.transform.Find("root/newPinkForShow").gameObject;
        mgr.showChar2 = go.transform.Find("root/newYellowForShow").gameObject;
        mgr.showChar3 = go.transform.Find("root/newVioletForShow").gameObject;
        mgr.showChar4 = go.transform.Find("root/newBlueForShow").gameObject;
        mgr.showChar5 = go.transform.Find("root/newGreenForShow").gameObject;
        mgr.showChar6 = go.transform.Find("root/newRedForShow").gameObject;
        // Reads the render target already assigned to the child named Camera; nothing is created
        // here, so the field is null if that camera has no target texture.
        CameraTargetTexture = go.transform.Find("Camera").GetComponent<Camera>().targetTexture;
    }

    private void Awake()
    {
        // A second copy, for example from loading the prefab again, is destroyed and returns
        // before subscribing, so the event gets one subscription from this class.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        // The object survives scene loads, which is why the listener is removed only in OnDestroy
        // rather than on a scene change.
        DontDestroyOnLoad(Instance.gameObject);

        EventManager.Instance.AddEventListener("ChooseRoleIDChange", OnChooseRoleIDChangeEventHandler);
    }

    private void OnDestroy()
    {
        // Removes the handler added in Awake so the event does not call into a destroyed object.
        EventManager.Instance.RemoveEventListener("ChooseRoleIDChange", OnChooseRoleIDChangeEventHandler);
    }

    private void OnChooseRoleIDChangeEventHandler(object sender, EventArgs e)
    {
        // All six are hidden first, so after the switch at most one is visible; a RoleID outside
        // the six cases leaves them all hidden.
        showChar1.SetActive(false);
        showChar2.SetActive(false);
        showChar3.SetActive(false);
        showChar4.SetActive(false);
        showChar5.SetActive(false);
        showChar6.SetActive(false);
        // Example: RoleID 601 activates showChar3 (root/newVioletForShow). SkillShow uses the same
        // mapping from ID to slot for its frame sets.
        switch (LocalDataMgr.RoleID)
        {
            case 301:
                showChar1.SetActive(true);
                break;
            case 501:
                showChar2.SetActive(true);
                break;
            case 601:
                showChar3.SetActive(true);
                break;
            case 101:
                showChar4.SetActive(true);
                break;
            case 201:
                showChar5.SetActive(true);
                break;
            case 401:
                showChar6.SetActive(true);
                break;
            default:
                break;
        }
    }
}
