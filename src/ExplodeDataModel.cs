/*
 * Holds one explosion's grid cell, the model name to show, and a LeftTime that starts at 0.7
 * seconds for other code to count down.
 */
using UnityEngine;

public class ExplodeDataModel
{
    public ExplodeDataModel(int x, int z){
		CellX = x;
		CellZ = z;
		LeftTime = 0.7f;
    }

    public int CellX
    {
		get;
		private set;
    }
    public int CellZ
    {
		get;
		private set;
    }
    public float LeftTime
    {
		get;
		set;
    }
    public string ModelName
    {
        get;
        set;
    }
}
