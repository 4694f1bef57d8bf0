/*
 * Holds painting state for a butterfly: a follow flag, four points and a texture, reached through
 * a singleton found on the GameManager object. Callers set these values and other code reads them
 * back. SetHiarPaint also stores a HiARPaintbutterfly and marks it initialised half a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 判断蝴蝶是否开启跟随（第一个地方）
/// </summary>
public class IsPaintbutterfly : MonoBehaviour
{
    //单例模式  
    private static IsPaintbutterfly Instance;
    //定义变量来判断是否跟随
    private bool IsHiARPaint;
    //定义变量 记录 O、H、I、J 点 顶点坐标
    public Vector3 p0;
    public Vector3 p1;
    public Vector3 p2;
    public Vector3 p3;
    //纹理
    private Texture2D tu;

    public HiARPaintbutterfly hiarpaint;

    public bool pd;

    //创建单例
    public static IsPaintbutterfly GetInstance()
    {
        //判断是否是null
        if (Instance == null)
        {
            //场景中查找这个对象
            GameObject go = GameObject.Find("GameManager");
            // If no object is named GameManager, Instance stays null and null is returned; the
            // search runs again on the next call.
            if (go != null)
            {
                //赋值
                Instance = go.GetComponent<IsPaintbutterfly>();
            }

        }
        //返回值
        return Instance;
    }
    //蝴蝶穿透接口用的
    public void SetIsHiARPaint(bool Is)
    {
        IsHiARPaint = Is;
    }
    //第五种紫色蝴蝶穿透接口用的
    public void SetIsHiARPaint(bool Is, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        IsHiARPaint = Is;
        this.p0 = p0;
        this.p1 = p1;
        this.p2 = p2;
        this.p3 = p3;
    }
    //设置纹理
    public void SetTu(Texture2D tu)
    {
        this.tu = tu;
    }
    //获取判断是否跟随的变量
    public bool GetIsHiARPaint()
    {
        return IsHiARPaint;
    }
    //返回 tu 全局变量
    public Texture2D GetTexture2D()
    {
        return tu;
    }

    //启动时候调用协程
    IEnumerator SetIs()
    {
        yield return new WaitForSeconds(0.5f);
        // The field is read when the coroutine resumes, so a later SetHiarPaint call within the
        // half second changes which object is marked.
        if (hiarpaint != null)
            hiarpaint.SetisInited(true);

    }


    //赋值
    public void SetHiarPaint(HiARPaintbutterfly hiarpaint)
    {
        this.hiarpaint = hiarpaint;
        StartCoroutine(SetIs());
    }
}
