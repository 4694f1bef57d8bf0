/*
 * Stores a paint flag, four points and a texture that callers set and read back. GetInstance
 * lazily finds this component on the object named "GameManager". SetHiarPaint stores a HiARPaint
 * and, one second later, calls SetisInited(true) on it through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class IsPaint : MonoBehaviour {

    static private IsPaint Instance;

    private bool IsHiARPaint;
    public Vector3 p0;
    public Vector3 p1;
    public Vector3 p2;
    public Vector3 p3;
    private Texture2D tu;

    public HiARPaint hiarpaint;

    public bool pd;

    /// <summary>
    /// 获取游戏内参对象的实例。
    /// </summary>
    /// <returns>游戏内参对象。</returns>
    static public IsPaint GetInstance() {
        // This returns null until a "GameManager" object with this component exists, and the
        // search is retried on each call.
        if (Instance == null) {
            GameObject gameManager = GameObject.Find("GameManager");
            if (gameManager != null) {
                Instance = gameManager.GetComponent<IsPaint>();
            }
        }
        return Instance;
    }

    public void SetIsHiARPaint(bool Is) {
        this.IsHiARPaint = Is;
    }

    /// <summary>
    /// The one-argument overload leaves p0 to p3 unchanged.
    /// </summary>
    public void SetIsHiARPaint(bool Is,Vector3 p0,Vector3 p1,Vector3 p2,Vector3 p3) {
        this.IsHiARPaint = Is;
        this.p0 = p0;
        this.p1 = p1;
        this.p2 = p2;
        this.p3 = p3;
    }

    public void SetTu(Texture2D tu) {
        this.tu = tu;
    }

    public bool GetIsHiARPaint() {
        return IsHiARPaint;
    }

    public Texture2D GetTexture2D() {
        return tu;
    }

   IEnumerator SetIs() {

		// 我们希望在1秒后执行一些东西。
		yield return new WaitForSeconds(1);
        // The field is read after the wait, so the reference current at that moment is the one
        // initialized.
        if (hiarpaint != null) {
            hiarpaint.SetisInited(true);
        }
	}

    public void SetHiarPaint(HiARPaint hiarpaint) {
        this.hiarpaint = hiarpaint;

        // Each call starts its own delayed initialization.
        StartCoroutine(SetIs());

    }

}
