/*
 * Base pop-up data: a key and a pop type, both fixed at construction.
 */
using UnityEngine;

public class PopDataModel
{
    public PopDataModel(string key, PopType type)
    {
        Key = key;
        PopType = type;
    }

    public string Key { get; private set; }

    public PopType PopType { get; private set; }
}
