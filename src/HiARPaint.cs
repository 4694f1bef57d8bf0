/*
 * Holds one flag that the paint manager sets once its delay has passed.
 */
using UnityEngine;

/// <summary>
/// 涂色模型：IsPaint 在延时后把它标记为已初始化。
/// </summary>
public class HiARPaint : MonoBehaviour
{
    public bool isInited;

    public void SetisInited(bool isInited)
    {
        this.isInited = isInited;
    }
}
