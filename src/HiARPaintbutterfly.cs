/*
 * Holds one flag that the butterfly paint manager sets once its own delay has passed.
 */
using UnityEngine;

/// <summary>
/// 蝴蝶涂色模型：IsPaintbutterfly 在延时后把它标记为已初始化。
/// </summary>
public class HiARPaintbutterfly : MonoBehaviour
{
    public bool isInited;

    public void SetisInited(bool isInited)
    {
        this.isInited = isInited;
    }
}
