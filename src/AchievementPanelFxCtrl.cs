/*
 * Holds four preset UV vectors and applies one to an object by using its z and w components as the
 * main texture offset of its MeshRenderer material.
 */
using UnityEngine;
using System;

public class AchievementPanelFxCtrl  {
    public static Vector4 godUV = new Vector4(0.5f,0.5f,0.5f,1f);
    public static Vector4 mvpUV = new Vector4(0.5f, 0.5f, 0f, 0.5f);
    public static Vector4 linkKillUV = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
    public static Vector4 killUV = new Vector4(0.5f, 0.5f, 1f, 0f);

    public static void SetUV( GameObject go , Vector4 UV )
    {
        try
        {
            // Only z and w are read; a missing MeshRenderer or any other exception is logged
            // rather than thrown.
            Material mat = go.GetComponent<MeshRenderer>().material;
            mat.SetTextureOffset("_MainTex", new Vector2(UV.z, UV.w));
        }
        catch(Exception e)
        {
            Debug.LogError( e);
        }
    }
}
