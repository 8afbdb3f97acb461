using UnityEngine;

/// <summary>
/// 拥有显示对象的界面元素。
/// </summary>
public interface IDisplayOjbect
{
    GameObject DisplayObject { get; set; }
}
