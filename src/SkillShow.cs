/*
 * Plays a looping frame animation on a UITexture and picks the frame set by the selected role.
 * Awake loads six texture arrays through GameResMgr and subscribes to ChooseRoleIDChange. It then
 * calls the handler once, so the RoleID already chosen is applied at start. The handler swaps
 * curTextures and rewinds the index. Update advances one image on every even frame count, so the
 * animation runs at half the frame rate.
 */
using System;
using UnityEngine;

public class SkillShow : MonoBehaviour
{
    public Texture[] pinkTextures; //35
    public Texture[] yellowTextures; //54
    public Texture[] violetTextures; //66
    public Texture[] blueTextures; //54
    public Texture[] greenTextures; //44
    public Texture[] redTextures; //23
    /// <summary>
    /// Refers to one of the six arrays, not a copy; it stays null until a known RoleID arrives, and
    /// Update does nothing while it is null or empty.
    /// </summary>
    Texture[] curTextures;
    UITexture curT;
    int curIndex = 0;

    /// <summary>
    /// Each count sets the size of its array and how many numbered names Init requests for that
    /// color.
    /// </summary>
    public int pinkCount = 35;
    public int yellowCount = 54;
    public int violetCount = 66;
    public int blueCount = 54;
    public int greenCount = 44;
    public int redCount = 23;

    /// <summary>
    /// Each name serves both as the file prefix and as the folder under SkillShow/.
    /// </summary>
    public string pinkName = "fense";
    public string yellowName = "huangse";
    public string violetName = "zise";
    public string blueName = "lanse";
    public string greenName = "lvse";
    public string redName = "hongse";

    void Awake()
    {
        Init();
        EventManager.Instance.AddEventListener("ChooseRoleIDChange", OnChooseRoleIDChangeEventHandler);
        curT = GetComponent<UITexture>();
        // Called directly with null arguments so the role chosen before this object woke is shown
        // without waiting for the next event.
        OnChooseRoleIDChangeEventHandler(this, null);
    }
    void OnDestroy()
    {
        EventManager.Instance.RemoveEventListener("ChooseRoleIDChange", OnChooseRoleIDChangeEventHandler);
    }

    void Init()
    {
        pinkTextures = new Texture[pinkCount];
        for (int i = 0; i < pinkCount; i++)
        {
            // Example: with pinkName "fense", i = 0 requests "fense001" from "SkillShow/fense" and
            // i = 34 requests "fense035"; D3 pads the number to three digits.
            pinkTextures[i] = GameResMgr.Instance.GetTextureByName(pinkName + (i+1).ToString("D3"), "SkillShow/" + pinkName);
        }
        yellowTextures = new Texture[yellowCount];
        for (int i = 0; i < yellowCount; i++)
        {
            yellowTextures[i] = GameResMgr.Instance.GetTextureByName(yellowName + (i + 1).ToString("D3"), "SkillShow/" + yellowName);
        }
        violetTextures = new Texture[violetCount];
        for (int i = 0; i < violetCount; i++)
        {
            violetTextures[i] = GameResMgr.Instance.GetTextureByName(violetName + (i + 1).ToString("D3"), "SkillShow/" + violetName);
        }
        blueTextures = new Texture[blueCount];
        for (int i = 0; i < blueCount; i++)
        {
            blueTextures[i] = GameResMgr.Instance.GetTextureByName(blueName + (i + 1).ToString("D3"), "SkillShow/" + blueName);
        }
        greenTextures = new Texture[greenCount];
        for (int i = 0; i < greenCount; i++)
        {
            greenTextures[i] = GameResMgr.Instance.GetTextureByName(greenName + (i + 1).ToString("D3"), "SkillShow/" + greenName);
        }
        redTextures = new Texture[redCount];
        for (int i = 0; i < redCount; i++)
        {
            redTextures[i] = GameResMgr.Instance.GetTextureByName(redName + (i + 1).ToString("D3"), "SkillShow/" + redName);
        }
    }

    void OnChooseRoleIDChangeEventHandler(object sender, EventArgs e)
    {
        switch (LocalDataMgr.RoleID)
        {
            case 301:
                curTextures = pinkTextures;
                break;
            case 501:
                curTextures = yellowTextures;
                break;
            case 601:
                curTextures = violetTextures;
                break;
            case 101:
                curTextures = blueTextures;
                break;
            case 201:
                curTextures = greenTextures;
                break;
            case 401:
                curTextures = redTextures;
                break;
            // A RoleID outside the six cases keeps the previous frame set but still resets the
            // index below.
            default:
                break;
        }
        // Restarting at 0 means the next Update shows index 1 first, because Update increments
        // before it assigns.
        curIndex = 0;
    }

    void Update()
    {
        // Example: on frames 10 and 12 the index advances and on frame 11 nothing changes, so each
        // image stays for two rendered frames.
        if (Time.frameCount % 2 == 0 && curTextures != null && curTextures.Length > 0)
        {
            curIndex++;
            // Wraps with modulo; with 23 red frames the index goes from 22 back to 0.
            curIndex = curIndex % curTextures.Length;
            curT.mainTexture = curTextures[curIndex];
        }
    }
}
