using UnityEngine;

/// <summary>
/// 每个动物模型上的控制：离开卡片时 ModelProxy 打开这两个开关。
/// </summary>
public class ModelControl : MonoBehaviour
{
    public bool isChickPlane;
    public bool ischangeAct;

    /// <summary>
    /// 复位：回到静止状态。
    /// </summary>
    public void Restoration()
    {
        isChickPlane = false;
        ischangeAct = false;
    }
}
