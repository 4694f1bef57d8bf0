/*
 * Registers itself as the static instance at Start, and hides the scan hint when a scan succeeds.
 */
using UnityEngine;

/// <summary>
/// 界面：识别成功后隐藏扫描提示。
/// </summary>
public class UIProxy : MonoBehaviour
{
    public static UIProxy instance;
    //扫描提示
    public GameObject scanTip;

    void Start()
    {
        instance = this;
    }

    public void ScanSuccess()
    {
        scanTip.SetActive(false);
    }
}
