/*
 * Pop-up data that adds text content to the key and pop type.
 */
using UnityEngine;

public class PopMessageDataModel : PopDataModel
{
    public PopMessageDataModel(string key, string content, PopType type)
        : base(key, type)
    {
        Content = content;
    }

    public string Content { get; private set; }
}
